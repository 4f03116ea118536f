/*
 * Checks that the tinnitus XML schema types survive a full round trip through XmlSerializer. The
 * sample file is deserialized and its values checked, and the result is serialized to a string.
 * That string is deserialized again and put through the same checks, so a value lost or renamed in
 * writing fails the second pass.
 */
using System;
using System.IO;
using System.Xml.Serialization;
using NoahData.XSD.Tinnitus;
using Xunit;

namespace NoahData.Tests
{
    public class TinnitusTests
    {
        [Fact]
        public void TinnitusDocument_RoundTripsThroughXmlSerializer()
        {
            var serializer = new XmlSerializer(typeof(TinnitusMeasurementData));
            // The same data folder that Samples.PathOf resolves, built here by hand.
            string path = Path.Combine(AppContext.BaseDirectory, "data", "tinnitus.xml");

            TinnitusMeasurementData data;
            using (var stream = File.OpenRead(path))
            {
                data = (TinnitusMeasurementData)serializer.Deserialize(stream);
            }

            AssertValues(data);

            string xml;
            using (var writer = new StringWriter())
            {
                serializer.Serialize(writer, data);
                xml = writer.ToString();
            }

            // Enum members such as EUHAMPO, BC1 and Eartone3AABR have no hyphens, so the written
            // text is checked for the hyphenated names directly. Comparing values after rereading
            // alone would still pass if both directions used another name.
            Assert.Contains(">EUHA-MPO<", xml);
            Assert.Contains(">BC-1<", xml);
            Assert.Contains(">Eartone3A-ABR<", xml);

            TinnitusMeasurementData again;
            using (var reader = new StringReader(xml))
            {
                again = (TinnitusMeasurementData)serializer.Deserialize(reader);
            }

            AssertValues(again);
        }

        /// <summary>
        /// Every check is against the known content of tinnitus.xml, so editing that file means
        /// editing these expected values.
        /// </summary>
        private static void AssertValues(TinnitusMeasurementData data)
        {
            Assert.Equal("500", data.Version);

            Assert.Equal(TinnitusPerceptionLocation_Type.MonauralLeft, data.TinnitusMeasurementNotes.TinnitusPerceptionLocation);
            Assert.Equal(TinnitusTemporalCharacteristic_Type.Pulsatile, data.TinnitusMeasurementNotes.TinnitusTemporalCharacteristic);
            Assert.Equal("SN-1234", data.TinnitusMeasurementEquipment.AudiometerSerialNumber);
            // The calibration date must read as midnight on that day, with no time part.
            Assert.Equal(new DateTime(2024, 3, 15), data.TinnitusMeasurementEquipment.AudiometerLastCalibrationDate);

            TinnitusPitchMatch_Type pitch = Assert.Single(data.TinnitusPitchMatch);
            // The signal type is wrapped in an object whose Signal_Types property holds the enum
            // value.
            Assert.Equal(Signal_Types.Tone, pitch.MeasurementConditions.StimulusSignalType.Signal_Types);
            Assert.Equal(SignalOutput_Type.InsertPhoneLeft, pitch.MeasurementConditions.StimulusSignalOutput);
            Assert.Equal(Transducer_Type.Eartone3AABR, pitch.MeasurementConditions.StimulusTransducerType);
            Assert.Equal(Transducer_Type.NoTransducer, pitch.MeasurementConditions.MaskingTransducerType);
            Assert.Equal(6000, pitch.MeasurementPoint.StimulusFrequency);
            // Assert.Single requires exactly one stimulus intensity here, while the loudness and
            // inhibition checks below read only index 0 and allow more.
            Intensity_Type pitchIntensity = Assert.Single(pitch.MeasurementPoint.StimulusIntensity);
            // Intensities are decimal, so 45m and 12.5m compare exactly.
            Assert.Equal(45m, pitchIntensity.Intensity);
            Assert.Equal(SignalUnit_Type.HL, pitchIntensity.Unit);
            Assert.Equal(TinnitusMatchSucess_Type.Complete, pitch.MatchingSuccess);

            TinnitusLoudnessMatch_Type loudness = Assert.Single(data.TinnitusLoudnessMatch);
            Assert.Equal(Signal_Types.EUHAMPO, loudness.MeasurementConditions.StimulusSignalType.Signal_Types);
            Assert.Equal(Transducer_Type.BC1, loudness.MeasurementConditions.StimulusTransducerType);
            Assert.Equal(12.5m, loudness.MeasurementPoint.StimulusIntensity[0].Intensity);
            Assert.Equal(SignalUnit_Type.SL, loudness.MeasurementPoint.StimulusIntensity[0].Unit);
            Assert.Equal(TinnitusMatchSucess_Type.Partial, loudness.MatchingSuccess);

            MinimumMaskingLevel_Type masking = Assert.Single(data.MinimumMaskingLevel);
            Assert.Equal(Signal_Types.WhiteNoise, masking.MeasurementConditions.MaskingSignalType.Signal_Types);
            Assert.Equal(SignalUnit_Type.SPL, masking.MeasurementConditions.MaskingUnit);
            Assert.Equal(SignalOutput_Type.AirConductorBinaural, masking.MeasurementConditions.MaskingSignalOutput);
            Assert.Equal(Transducer_Type.DD45, masking.MeasurementConditions.MaskingTransducerType);
            Assert.Equal(4000, masking.MeasurementPoint.MaskingFrequency);
            Assert.Equal(TinnitusMatchSucess_Type.NoResponse, masking.MatchingSuccess);

            ResidualInhibition_Type inhibition = Assert.Single(data.ResidualInhibition);
            Assert.Equal(Transducer_Type.TDH39, inhibition.MeasurementConditions.StimulusTransducerType);
            Assert.Equal(48m, inhibition.SignalIntensity.StimulusIntensity[0].Intensity);
            Assert.Equal(60m, inhibition.StimulusExposureTime);
            Assert.Equal(1, inhibition.NumberOfCycles);
            Assert.Equal(TinnitusInhibitionSucess_Type.Exacerbation, inhibition.InhibitionSuccess);
            Assert.Equal(TinnitusPerceptionLocation_Type.Central, inhibition.PerceptionLocation);
        }
    }
}
