/*
 * Tests the immittance readers and writers on two samples: an impedance file at format 500 and an
 * admittance file at format 501. The reader must give a tympanogram set and then a reflex set,
 * with the values listed in the Text strings. Both samples must survive writing and reading at 500
 * or 501. Other tests cover writer caps, compliance units, missing elements, the grouping of
 * reflex curves into lines, and the type converter of the generated schema classes. Text renders a
 * tympanogram or reflex line as one string, and Describe builds the comparable form of a whole
 * session from it. PreferredDataFormats is cleared and put back around the test that relies on the
 * default format.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using System.Xml.Serialization;
using Common.Data.Impedance.Reflex;
using Common.Data.Impedance.Tympanometry;
using Common.Interfaces.Data;
using Common.Interfaces.Enums;
using NoahData.XSD.Admittance;
using Xunit;
using XsdConverter = NoahData.XSD.Admittance.TypeConverter;

namespace NoahData.Tests
{
    public class ImmittanceTests
    {
        private const string Imp500 = "impedance500.xml";
        private const string Adm501 = "admittance501.xml";
        private static readonly XNamespace Ns500 = "http://www.himsa.com/Measurement/Impedance";
        private static readonly XNamespace Ns501 = "http://www.himsa.com/Measurement/Admittance/501";

        [Fact]
        public void Impedance500_ReadsTympanogramsAndReflexes()
        {
            var data = Samples.Load(Imp500);

            // The tympanogram set comes first and the reflex set second.
            var tymp = Assert.IsType<TympDataSet>(data[0]);
            // Each line is probe frequency, canal volume, peak admittance and its pressure,
            // gradient and sweep speed, then pressure=admittance points. "none" marks a missing
            // value.
            Assert.Equal(new[]
            {
                "226 Hz, V 1.05, Y 0.75 at -15, grad 90, 200 daPa/s: 200=0.2 100=0.35 -15=0.75 -100=0.4 -200=0.22",
                "1000 Hz, V 0.75, Y 1.25 at -100, grad 0, none daPa/s: 200=0.25 100=0.5 0=0.75 -100=1.25 -200=0.5",
            }, tymp.Select(Text));
            Assert.Equal(new[] { TympResultType.A, TympResultType.None }, tymp.Select(c => c.TympResultType));

            var reflex = Assert.IsType<ReflexDataSet>(data[1]);
            Assert.Equal(new[]
            {
                "1000 Hz PureTone, -15 daPa, probe 226, V 1.05; 90 dB max 0.02: 0=0 125=0.01 250=0.02; 100 dB max 0.12: 0=0 125=0.06 250=0.12",
                "2000 Hz PureTone, -15 daPa, probe 226, V 1.05; 95 dB max 0.03: 0=0 125=0.02 250=0.03; 105 dB max 0.15: 0=0 125=0.08 250=0.15",
            }, reflex.Select(Text));
            Assert.Equal(new[] { ImpOutputType.Ipsi, ImpOutputType.Contra }, reflex.Select(l => l.OutputType));
            // Statuses are listed curve by curve across both lines.
            Assert.Equal(new[] { ReflexStatus.NotFound, ReflexStatus.Found, ReflexStatus.NotFound, ReflexStatus.Found }, reflex.SelectMany(l => l.Select(c => c.Status)));
        }

        [Fact]
        public void Impedance500_WrittenAs500_ReadsAgainIntoTheSameData()
        {
            var data = Samples.Load(Imp500);

            var xml = Samples.Write(ModuleId.IMM, data, 500);

            Assert.Equal(Ns500 + "AcousticImpedanceCompleteMeasurement", xml.Name);
            Assert.Equal("500", (string)xml.Attribute("Version"));
            // Format 500 writes "Compensated" as every record mode.
            Assert.All(xml.Descendants(Ns500 + "RecordMode"), e => Assert.Equal("Compensated", e.Value));
            // Describe covers test ids, curve values and enum codes, so the round trip must keep
            // all of them.
            Assert.Equal(Describe(data), Describe(DataSetConverter.LoadFromXML(xml.ToString())));
        }

        [Fact]
        public void Admittance501_ReadsTympanogramsAndReflexes()
        {
            var data = Samples.Load(Adm501);

            var tymp = Assert.IsType<TympDataSet>(data[0]);
            Assert.Equal(new[]
            {
                "678 Hz, V 0.9, Y 1.1 at -50, grad 110, 100 daPa/s: 200=0.1 100=0.2 0=0.6 -50=1.1 -150=0.3 -300=0.1",
                "226 Hz, V 1.1, Y 0.6 at -150, grad 140, 200 daPa/s: 200=0.2 100=0.3 0=0.45 -150=0.6 -300=0.25",
            }, tymp.Select(Text));
            Assert.Equal(new[] { TympResultType.None, TympResultType.C }, tymp.Select(c => c.TympResultType));

            // The 501 sample holds one reflex line with two curves. Its output reads as
            // SameSideAsProbe, where the 500 sample gave Ipsi.
            var line = Assert.Single(Assert.IsType<ReflexDataSet>(data[1]));
            Assert.Equal("1000 Hz PureTone, -150 daPa, probe 226, V 1.1; 90 dB max 0.03: 0=0 100=0.02 200=0.03; 100 dB max 0.2: 0=0 100=0.1 200=0.2 300=0.15", Text(line));
            Assert.Equal(ImpOutputType.SameSideAsProbe, line.OutputType);
            Assert.Equal(new[] { ReflexStatus.NotDetected, ReflexStatus.Detected }, line.Select(c => c.Status));
        }

        [Fact]
        public void Session_WrittenAs501_ReadsAgainIntoTheSameData()
        {
            // The preference is saved and cleared so a null format gets the IMM default, 501. It
            // is restored in the finally block.
            var preferred = DataSetConverter.PreferredDataFormats;
            DataSetConverter.PreferredDataFormats = null;
            try
            {
                // The 501 sample is written with 501 given explicitly, and the 500 sample with no
                // format at all.
                foreach (var (name, format) in new[] { (Adm501, (short?)501), (Imp500, null) })
                {
                    var data = Samples.Load(name);

                    var xml = Samples.Write(ModuleId.IMM, data, format);

                    Assert.Equal(Ns501 + "AcousticImmittanceAssessment", xml.Name);
                    Assert.Equal("501", (string)xml.Attribute("Version"));
                    // One MeasuredAdmittancePoints element is written per tympanogram.
                    Assert.Equal(2, xml.Descendants(Ns501 + "MeasuredAdmittancePoints").Count());
                    // One DeltaY element is written per reflex curve, across all lines.
                    Assert.Equal(data.OfType<ReflexDataSet>().Single().Sum(l => l.Count), xml.Descendants(Ns501 + "DeltaY").Count());
                    Assert.Equal(Describe(data), Describe(DataSetConverter.LoadFromXML(xml.ToString())));
                }
            }
            finally
            {
                DataSetConverter.PreferredDataFormats = preferred;
            }
        }

        [Fact]
        public void Impedance500Writer_Keeps3TympanogramsOf250And16ReflexCurvesOf128Points()
        {
            var tymp = new TympDataSet();
            // Four tympanograms of 300 points at pressures -150 to 149 exceed both caps.
            tymp.AddRange(Enumerable.Range(0, 4).Select(_ => new TympCurveData { Volume = 1 }));
            tymp.ForEach(c => c.AddRange(Enumerable.Range(-150, 300).Select(p => new TympDataPoint(p, 0.5))));
            // The line starts with a curve at level 60 without points, followed by 17 curves at
            // levels 70 to 86 with 130 points each.
            var line = new ReflexDataLine { new ReflexCurveData { Level = 60 } };
            line.AddRange(Enumerable.Range(70, 17).Select(level => new ReflexCurveData { Level = level }));
            line.Skip(1).ToList().ForEach(c => c.AddRange(Enumerable.Range(0, 130).Select(t => new ReflexDataPoint { Time = t * 10 })));

            var xml = Samples.Write(ModuleId.IMM, new IDataSet[] { new ReflexDataSet { line }, tymp }, 500);

            // Tympanogram tests come first, even though the reflex set was passed first.
            Assert.Equal("TympanogramTest", xml.Elements().First().Name.LocalName);
            var tests = xml.Elements(Ns500 + "TympanogramTest").ToList();
            Assert.Equal(3, tests.Count);
            // Three of four tympanograms are kept. Each keeps the 250 points from -125 to 124,
            // written from highest pressure to lowest.
            Assert.Equal(Enumerable.Range(-125, 250).Reverse(), tests[0].Descendants(Ns500 + "CompliancePoint").Select(p => (int)p.Element(Ns500 + "Pressure")));
            Assert.Equal(new[] { "-32767", "Compensated", "226" }, tests[0].Element(Ns500 + "MeasurementCondition").Elements().Select(e => e.Value));
            var reflexes = xml.Elements(Ns500 + "ReflexTest").ToList();
            // The pointless level-60 curve is not written, and the 16 cap drops level 86, leaving
            // 70.0 to 85.0.
            Assert.Equal(Enumerable.Range(70, 16).Select(l => l + ".0"), reflexes.Select(r => r.Descendants(Ns500 + "SignalLevel").Single().Value));
            // Each written reflex keeps 128 of 130 points.
            Assert.All(reflexes, r => Assert.Equal(128, r.Descendants(Ns500 + "ReflexPoint").Count()));
        }

        [Theory]
        [InlineData("MilliLiter", 1.05)]
        [InlineData("CubicCentimetrer", 1.05)]
        [InlineData("Degree", 1.05)]
        [InlineData("DekaPascal", 105)]
        public void Impedance500_Compliance_IsDividedByItsUnitFactor(string unit, double volume)
        {
            var root = XElement.Load(Samples.PathOf(Imp500));
            // Changes the first ComplianceUnit under the first tympanogram's canal volume. Three
            // units give the sample's 1.05, while DekaPascal gives 105.
            Child(Child(Child(root, "TympanogramTest"), "CanalVolume"), "ComplianceUnit").Elements().First().Value = unit;

            var tymp = DataSetConverter.LoadFromXML(root).OfType<TympDataSet>().Single();

            Assert.Equal(volume, tymp[0].Volume.Value, 6);
        }

        [Theory]
        [InlineData(Imp500, "MaximumCompliance")]
        [InlineData(Adm501, "MaximumAdmittance")]
        public void Tympanogram_WithoutMaximum_TakesPeakPoint_WithoutCanalVolumeGradientOrPressure_IsKeptAndWrittenAs501(string name, string maximum)
        {
            var root = XElement.Load(Samples.PathOf(name));
            var tests = root.Elements().Where(e => e.Name.LocalName == "TympanogramTest").ToList();
            // The first tympanogram loses its maximum, and the second loses canal volume, gradient
            // and pressure.
            Child(tests[0], maximum).Remove();
            tests[1].Elements().Where(e => e.Name.LocalName is "CanalVolume" or "Gradient" or "Pressure").Remove();

            var data = DataSetConverter.LoadFromXML(root).ToList();
            var curves = data.OfType<TympDataSet>().Single();
            // Without a maximum, compliance is the highest point admittance.
            Assert.Equal(curves[0].Max(p => p.Impedance), curves[0].Compliance.Value, 6);
            Assert.Null(curves[1].Volume);
            Assert.Null(curves[1].EarPressure);

            // Compliance is cleared before writing as 501 and then calculated on the original.
            // Matching Describe output means the read-back curve carries that same calculated
            // value.
            curves[1].Compliance = null;
            var again = DataSetConverter.LoadFromXML(Samples.Write(ModuleId.IMM, data, 501));
            curves[1].CalculateCompliance();
            Assert.Equal(Describe(data), Describe(again));
        }

        [Fact]
        public void Impedance500_ReflexCurveWithoutPoints_IsReadWithTheOtherTests()
        {
            var root = XElement.Load(Samples.PathOf(Imp500));
            // Only the first ReflexTest loses its points.
            Child(root, "ReflexTest").Descendants(Ns500 + "ReflexPoint").Remove();

            var data = DataSetConverter.LoadFromXML(root).ToList();

            Assert.Equal(2, data.OfType<TympDataSet>().Single().Count);
            // The pointless curve is kept with 0 points beside the three-point curves, and the
            // tympanograms still read.
            Assert.Equal(new[] { 0, 3, 3, 3 }, data.OfType<ReflexDataSet>().Single().SelectMany(l => l).Select(c => c.Count).OrderBy(n => n));
        }

        [Fact]
        public void Admittance501_ReflexTestWithoutFrequency_IsRead()
        {
            var root = XElement.Load(Samples.PathOf(Adm501));
            root.Descendants(Ns501 + "AdmittanceMeasurementCondition").Elements(Ns501 + "Frequency").Remove();

            var line = Assert.Single(DataSetConverter.LoadFromXML(root).OfType<ReflexDataSet>().Single());

            // A missing frequency reads as 0.
            Assert.Equal(0, line.Frequency);
        }

        [Fact]
        public void Admittance501Notes_WithoutCalibrationDate_LeaveTheDateOut()
        {
            var text = new StringWriter();
            // Notes are serialized with only the make and model set.
            new XmlSerializer(typeof(AcousticImmittanceAssessment)).Serialize(text, new AcousticImmittanceAssessment { Notes = new MeasurementNotes_Type { TympanometerMakeModel = "AT235" } });

            // No calibration date element is written when none is set.
            Assert.Equal(new[] { "TympanometerMakeModel" }, XElement.Parse(text.ToString()).Element(Ns501 + "Notes").Elements().Select(e => e.Name.LocalName));
        }

        [Theory]
        [InlineData(Imp500, "Frequency", "500", 3)]
        [InlineData(Imp500, "SignalOutput", "Contralateral", 3)]
        [InlineData(Imp500, "SignalType", "MultiTone", 3)]
        [InlineData(Adm501, "Frequency", "500", 2)]
        [InlineData(Adm501, "SignalOutput", "Contralateral", 2)]
        [InlineData(Adm501, "SignalType", "MultiTone", 2)]
        public void ReflexTests_AreGroupedByFrequencyOutputAndSignal(string name, string element, string value, int lines)
        {
            var root = XElement.Load(Samples.PathOf(name));
            // Changing one value on the last child of the first ReflexTest moves that curve into a
            // new line. The 500 sample goes from 2 lines to 3 and the 501 sample from 1 to 2.
            Child(Child(root, "ReflexTest").Elements().Last(), element).Value = value;

            var reflex = DataSetConverter.LoadFromXML(root).OfType<ReflexDataSet>().Single();

            Assert.Equal(lines, reflex.Count);
        }

        [Theory]
        [InlineData((short)500)]
        [InlineData((short)501)]
        public void Impedance500_NarrowBandNoiseReflex_IsWrittenAsNarrowBandNoise(short format)
        {
            var root = XElement.Load(Samples.PathOf(Imp500));
            // Every signal type element in the file is set to NarrowBandNoise before reading.
            root.Descendants(Ns500 + "SignalType").ToList().ForEach(e => e.Value = "NarrowBandNoise");
            var data = DataSetConverter.LoadFromXML(root).ToList();

            var xml = Samples.Write(ModuleId.IMM, data, format);

            Assert.All(data.OfType<ReflexDataSet>().Single(), l => Assert.Equal(ImpSignalType.NarrowBandNoise, l.SignalType));
            // Both formats write only the NarrowBandNoise literal.
            Assert.Equal(new[] { "NarrowBandNoise" }, xml.Descendants().Where(e => e.Name.LocalName == "SignalType").Select(e => e.Value).Distinct());
        }

        [Theory]
        [InlineData("PureTone", ImpSignalType.Tone)]
        [InlineData("MultiTone", ImpSignalType.MultiTone)]
        [InlineData("NarrowBandNoise", ImpSignalType.Noise)]
        [InlineData("BroadBandNoise", ImpSignalType.BroadBandNoise)]
        [InlineData("LowPassNoise", ImpSignalType.LowPassNoise)]
        [InlineData("HighPassNoise", ImpSignalType.HighPassNoise)]
        public void XsdTypeConverter_MapsSignalTypesByName(string name, ImpSignalType suite)
        {
            // Each schema signal maps to the suite signal of the same name. Mapping back goes by
            // name too, so Tone gives PureTone and Noise gives NarrowBandNoise.
            var signal = XsdConverter.ToImpSignalType(Enum.Parse<SignalType_Type>(name));

            Assert.Equal(name, signal.ToString());
            Assert.Equal(name, XsdConverter.ToImpSignalType(suite).ToString());
        }

        [Theory]
        [InlineData(SignalOutput_Type.Ipsilateral, ImpOutputType.SameSideAsProbe)]
        [InlineData(SignalOutput_Type.Contralateral, ImpOutputType.OppositeSideOfProbe)]
        [InlineData(SignalOutput_Type.Undefined, ImpOutputType.Unknown)]
        public void XsdTypeConverter_MapsSignalOutputs(SignalOutput_Type xml, ImpOutputType output)
        {
            // Outputs map both ways, with Undefined paired with Unknown.
            Assert.Equal(output, XsdConverter.ToImpOutputType(xml));
            Assert.Equal(xml, XsdConverter.ToImpOutputType(output));
        }

        [Theory]
        [InlineData("A", TympResultType.A)]
        [InlineData("AD", TympResultType.AD)]
        [InlineData("AS", TympResultType.AS)]
        [InlineData("B", TympResultType.B)]
        [InlineData("C", TympResultType.C)]
        [InlineData("D", TympResultType.D)]
        [InlineData("E", TympResultType.E)]
        [InlineData("CouldNotSeal", TympResultType.None)]
        public void XsdTypeConverter_MapsTympanogramResults(string name, TympResultType result)
        {
            // CouldNotSeal reads as None. The reverse check is skipped for None, since it has no
            // same-named schema value.
            Assert.Equal(result, XsdConverter.ToImpTympResultType(Enum.Parse<TympanogramResult_Type>(name)));
            if (result != TympResultType.None)
            {
                Assert.Equal(name, XsdConverter.ToImpTympResultType(result).ToString());
            }
        }

        /// <summary>
        /// Takes the first child with that local name in any namespace, and throws if there is
        /// none.
        /// </summary>
        private static XElement Child(XElement parent, string name) => parent.Elements().First(e => e.Name.LocalName == name);

        private static string I(FormattableString text) => FormattableString.Invariant(text);

        /// <summary>
        /// Rounds to six places so float noise does not break string comparisons. It gives "none"
        /// for null.
        /// </summary>
        private static string N(double? value) => value is double v ? I($"{Math.Round(v, 6)}") : "none";

        private static string Text(TympCurveData c) =>
            I($"{c.ProbeFrequency} Hz, V {N(c.Volume)}, Y {N(c.Compliance)} at {c.EarPressure}, grad {N(c.Gradient)}, {N(c.SweepSpeed)} daPa/s:")
            + string.Concat(c.Select(p => I($" {p.Pressure}={N(p.Impedance)}")));

        private static string Text(ReflexDataLine l) =>
            I($"{l.Frequency} Hz {l.SignalType}, {l.Pessure} daPa, probe {l.ProbeFrequency}, V {N(l.Volume)}")
            + string.Concat(l.Select(c => I($"; {c.Level} dB max {N(c.MaxImpedanceLevel)}:") + string.Concat(c.Select(p => I($" {p.Time}={N(p.Impedance)}")))));

        /// <summary>
        /// Lists test ids, then each tympanogram with its result code, then each reflex line with
        /// its output code and curve status codes. Sessions in any format can then be compared as
        /// plain strings.
        /// </summary>
        private static IEnumerable<string> Describe(IEnumerable<IDataSet> data) =>
            data.Select(d => d.TestId.ToString())
                .Concat(data.OfType<TympDataSet>().SelectMany(t => t).Select(c => Text(c) + (int)c.TympResultType))
                .Concat(data.OfType<ReflexDataSet>().SelectMany(r => r).Select(l => Text(l) + (int)l.OutputType + string.Concat(l.Select(c => (int)c.Status))));
    }
}
