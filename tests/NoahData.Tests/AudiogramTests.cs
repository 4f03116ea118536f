/*
 * Tests the audiogram reader and writer. They read the sample audiogram.xml, write it as formats
 * 500, 501 and 502, and check the 502 output reads back to the same values. They also check the
 * per-format limits on curves, points and word-list names. Other tests cover the extension methods
 * that map XML literals to and from signal, status, earside, output, transducer, threshold and
 * fitting-rule values, plus number formatting and parsing. Transducer checks compare against
 * instances resolved from the registered audiometry core. Two tests briefly swap process-wide
 * state (current culture, Console.Error) and put it back before asserting.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Common.Data.Aud.ACT;
using Common.Data.Aud.Audiometry;
using Common.Data.Aud.Speech;
using Common.Data.Aud.SpeechRecognition;
using Common.Data.Aud.WordRecognition;
using Common.Interfaces.Core.Aud;
using Common.Interfaces.Data;
using Common.Interfaces.Enums;
using Seldavex.MvvmTools.Services;
using Xunit;

namespace NoahData.Tests
{
    public class AudiogramTests
    {
        /// <summary>
        /// The namespace of every format-500 element; format 501 puts its elements under this
        /// namespace plus "/501".
        /// </summary>
        private const string Ns = "http://www.himsa.com/Measurement/Audiogram";

        /// <summary>
        /// Returns the transducer registered in the core's manager, so reads can be checked against
        /// the registered objects.
        /// </summary>
        private static ITransducer Find(string id) => SeldavexServiceProvider.Resolve<IAudCore>().TransducerManager.FindTransducer(id);

        /// <summary>
        /// Wraps a literal in a throwaway element, so the element-based extension methods can be
        /// called on plain text.
        /// </summary>
        private static XElement X(string value) => new XElement("X", value);

        /// <summary>
        /// Matches on local name only, so one query works across formats that use different
        /// namespaces.
        /// </summary>
        private static IEnumerable<XElement> Named(XElement root, string name) => root.Descendants().Where(e => e.Name.LocalName == name);

        /// <summary>
        /// Adds count references to the same point object and returns the curve, so a filled curve
        /// can be built inline. Only the number of points matters to the tests that use it.
        /// </summary>
        private static T Curve<T, TPoint>(T curve, int count, TPoint point) where T : List<TPoint>
        {
            curve.AddRange(Enumerable.Repeat(point, count));
            return curve;
        }

        [Fact]
        public void ReadAudiogram_GivesTheFilesCurves() => AssertSample(Samples.Load("audiogram.xml"));

        [Fact]
        public void WriteAudiogram_ReadsBackAndFollowsFormat()
        {
            // The device name, serial and calibration date are set on the session before writing.
            // At format 502 the written ToneNotes must then equal the sample's ToneNotes element
            // node for node.
            var session = Samples.SessionOf(ModuleId.AEX, Samples.Load("audiogram.xml"));
            (session.DeviceName, session.DeviceSerial, session.CalibrationDate) = ("AC40", "SN 20931", new DateTime(2024, 3, 15));
            XElement sample = XElement.Load(Samples.PathOf("audiogram.xml"));
            XElement Write(short format) => DataSetConverter.ConvertToXElement(session, format);
            // All three formats are written from the same session, so differences between them
            // come only from the format number.
            XElement x502 = Write(502), x500 = Write(500), x501 = Write(501);
            // Format 502 keeps the sample's root name and writes Version "502".
            Assert.Equal((sample.Name, "502"), (x502.Name, (string)x502.Attribute("Version")));
            foreach (string name in new[] { "ToneNotes", "SupplementaryData" })
                Assert.True(XNode.DeepEquals(Named(sample, name).Single(), Named(x502, name).Single()), name);
            // Reading the written 502 element must give exactly the values the sample file gave.
            AssertSample(DataSetConverter.LoadFromXML(x502).ToList());
            // Format 500 writes everything in one namespace and leaves out the masking-point,
            // speech-status and ACT elements.
            Assert.All(x500.DescendantsAndSelf(), e => Assert.Equal(Ns, e.Name.NamespaceName));
            Assert.DoesNotContain(x500.Descendants(), e => e.Name.LocalName is "AdditionalMaskingPoint" or "SpeechPointStatus" or "ACT");
            // Format 501 puts its children in the "/501" namespace.
            Assert.Equal(("500", "501", Ns + "/501"), ((string)x500.Attribute("Version"), (string)x501.Attribute("Version"), x501.Elements().First().Name.NamespaceName));
        }

        /// <summary>
        /// Serves both the read sample and the round-tripped 502 output. Both must give four sets
        /// in this order: tone audiometry, a speech-recognition set with one curve, word
        /// recognition, and an ACT set with one entry whose NCL is 12.5.
        /// </summary>
        private static void AssertSample(List<IDataSet> sets)
        {
            var (tone, srt, wr) = ((AudiometryDataSet)sets[0], Assert.Single((SpeechRecognitionDataSet)sets[1]), (WordRecognitionDataSet)sets[2]);
            var speech = new SpeechCurveData[] { srt, wr[0], wr[1] };
            Assert.Equal(12.5, Assert.Single((ActDataSet)sets[3]).NCL);
            // Each curve is listed as ear, transducer id, then frequency:level for each point. For
            // example, the first curve is the right TDH39 with three points.
            Assert.Equal("Right TDH39 500:20 1000:25 4000:55, Left TDH39 500:15 1000:40 8000:100, Right BC71 500:10 1000:20, "
                + "Left BC71 500:10 1000:35 2000:70, Right TDH39 1000:100 4000:0, Left IP 1000:70 2000:75",
                string.Join(", ", tone.Select(c => $"{c.Earside} {c.TransducerData.Transducer.Id}" + string.Concat(c.Select(p => $" {p.Frequency}:{p.Level}")))));
            // Checks pulsing, the signal of the fifth curve, the DidNotTest status on its second
            // point, and the SPL mode of the last curve.
            Assert.Equal((false, true, SignalType.Warble, AudStatus.DidNotTest, AudioMode.SPL),
                (tone[0].IsPulsed, tone[1].IsPulsed, tone[4].Signal, tone[4][1].Status, tone[5].AudioMode));
            var masked = tone[3];
            // The fourth curve is masked from the right ear with narrow-band masking through the
            // registered TDH39.
            Assert.Equal((SignalType.NarrowSpectrumMasking, Earside.Right, Find("TDH39")), (masked.MaskingSignal, masked.MaskingEarside, masked.MaskingTransducerData.Transducer));
            // Its first point has no masking level; the other two have 50 and 65.
            Assert.Equal(new int?[] { null, 50, 65 }, masked.Select(p => p.MaskingLevel));
            // Masked points also keep the unmasked level and status: level 30 Heard beside a
            // NotMeasureable masked status.
            Assert.Equal((15, 30, AudStatus.Heard, AudStatus.NotMeasureable), (masked[1].UnmaskedLevel, masked[2].UnmaskedLevel, masked[2].UnmaskedStatus.Value, masked[2].Status));
            // Each speech curve is written as signal, list type, list name and aided flag, then
            // level/masking:score x count. The empty fields after "65/", the double space and ":x"
            // are where values are null or empty.
            Assert.Equal("Microphone SpondaicWords Spondees A False: 25/40:20x10 35/45:60x10 45/50:90x10, "
                + "User5 Freiburger Liste 3 True: 65/:70x20 80/:95x20, User5 Unknown  False: 60/:x",
                string.Join(", ", speech.Select(c => $"{c.Signal} {c.WordListType} {c.ListName} {c.IsAided}:"
                    + string.Concat(c.Select(p => $" {p.Level}/{p.MaskingLevel}:{p.FixedScore}x{p.FixedWordCount}")))));
            // Gives the six tone threshold types, then the three speech ones, in reading order.
            // Only the last word-recognition curve is MCL.
            Assert.Equal(new[] { ThresholdType.DB_HL, ThresholdType.DB_HL, ThresholdType.DB_HL, ThresholdType.DB_HL, ThresholdType.UCL, ThresholdType.MCL,
                ThresholdType.DB_HL, ThresholdType.DB_HL, ThresholdType.MCL }, tone.Select(c => c.ThresholdType).Concat(speech.Select(c => c.ThresholdType)));
            Assert.All(speech.SelectMany(c => c), p => Assert.Equal(AudStatus.Heard, p.Status));
            // The second SRT point must come back as the current data point.
            Assert.Same(srt[1], srt.CurrentDataPoint);
        }

        /// <summary>
        /// Twenty of each curve kind go in. The expected counts are consistent with 30 written tone
        /// curves (18 threshold, 6 UCL, 6 MCL) of 24 points each, giving 720. They also match 12
        /// speech-discrimination curves of 24 points each, cut from 30.
        /// </summary>
        [Fact]
        public void Writer_KeepsTheStandardsCaps()
        {
            var (tone, srt, wr) = (new AudiometryDataSet(), new SpeechRecognitionDataSet(), new WordRecognitionDataSet());
            for (int i = 0; i < 20; i++)
            {
                foreach (var type in new[] { ThresholdType.ToneThreshold, ThresholdType.UCL, ThresholdType.MCL })
                    tone.Add(Curve(new AudiometryCurveData { ThresholdType = type }, 30, new AudiometryDataPoint()));
                srt.Add(Curve(new SpeechRecognitionCurveData { ThresholdType = ThresholdType.SpeechIntelligibility }, 1, new SpeechDataPoint()));
                wr.Add(Curve(new WordRecognitionCurveData { ThresholdType = ThresholdType.SpeechIntelligibility }, 30, new SpeechDataPoint()));
            }
            XElement xml = Samples.Write(ModuleId.AEX, new IDataSet[] { tone, srt, wr }, 502);
            Assert.Equal(new[] { 18, 6, 6, 12, 12, 30 * 24, 12 * 24 }, new[] { "ToneThresholdAudiogram", "UncomfortableLevel", "MostComfortableLevel",
                "SpeechReceptionThresholdAudiogram", "SpeechDiscriminationAudiogram", "TonePoints", "SpeechDiscriminationPoints" }.Select(n => Named(xml, n).Count()));
        }

        [Fact]
        public void Writer_ShortensWordListNames()
        {
            var wr = new WordRecognitionDataSet();
            // Covers a padded short name, a name with a slash, one with punctuation, one over the
            // limit, and a blank one.
            foreach (var name in new[] { "  Liste 3  ", "Freiburger/Einsilber Test Liste", "HSM-Satztest (Rausch)", "CNC Word List 10 Male Talker", " " })
                wr.Add(Curve(new WordRecognitionCurveData { ThresholdType = ThresholdType.SpeechIntelligibility, ListName = name }, 1, new SpeechDataPoint()));
            XElement xml = Samples.Write(ModuleId.AEX, new IDataSet[] { wr }, 502);
            // Short names are only trimmed. Longer ones come out without spaces and some letters,
            // as in "Freiburger/Einsilber Test Liste" to "EinsilbrTstList". A blank name writes no
            // WordListName element.
            Assert.Equal(new[] { "Liste 3", "EinsilbrTstList", "HSMStztestRusch", "CNCWrdLst10MlTlk", null },
                Named(xml, "SpeechDiscriminationAudiogram").Select(c => Named(c, "WordListName").SingleOrDefault()?.Value));
        }

        [Fact]
        public void SignalMapping_GivesSignalsTheWriterWrites()
        {
            // Each row is a literal, the masking flag used when reading it, the signal expected,
            // and the literal that signal writes.
            foreach (var (literal, masking, signal, written) in new[]
            {
                ("NarrowBandNoise", false, SignalType.NarrowSpectrum, "NarrowBandNoise"), ("PinkNoise", true, SignalType.PinkNoise, "PinkNoise"),
                ("NarrowBandNoise", true, SignalType.NarrowSpectrumMasking, "NarrowBandNoise"), ("User2", false, SignalType.UserDefinedWordList1, "User3"),
            })
                Assert.Equal((signal, written), (X(literal).ToSignalAud(masking), signal.ToXml()));
            // A signal with no literal in the standard throws rather than writing something made
            // up.
            Assert.Throws<ArgumentOutOfRangeException>(() => SignalType.UserDefinedRainbow.ToXml());
        }

        [Fact]
        public void StatusMapping_GivesStatusesTheWriterWrites()
        {
            // Each row is a literal, the status read from it, and the literal that status writes
            // back.
            foreach (var (literal, status, written) in new[]
            {
                ("AlwaysResponse", AudStatus.Heard, "Normal"), ("NoResponse", AudStatus.NotMeasureable, "NoResponse"),
                ("NotMeasurable", AudStatus.CouldNotTest, "CouldNotTest"), ("User1", AudStatus.Unres, "Unknown"),
            })
                Assert.Equal((status, written), (X(literal).ToStatusAud(), status.ToXml()));
            // A status value outside the enum throws when written.
            Assert.Throws<ArgumentOutOfRangeException>(() => ((AudStatus)99).ToXml());
        }

        [Fact]
        public void SignalOutputMapping_GivesEarsideAndOutput()
        {
            // One literal carries both ear and output. "BCRight" gives BC with no ear, and a user
            // literal gives Undefined for both.
            Assert.Equal(new[] { (Earside.Left, OutputType.AC), (Earside.Binaural, OutputType.FF), (Earside.Undefined, OutputType.BC), (Earside.Undefined, OutputType.Undefined) },
                new[] { "InsertPhoneLeft", "FreeFieldBinaural", "BCRight", "User2" }.Select(s => (X(s).ToEarside(), X(s).ToOutputAud())));
            var ip = new Transducer("IP30", TransducerType.Insert, TransducerSubType.IP);
            // The second argument makes the insert phone write as an air conductor. An undefined
            // ear writes "Unknown" whatever the transducer.
            Assert.Equal(new[] { "InsertPhoneLeft", "AirConductorLeft", "Unknown", "BoneConductorBinaural" },
                new[] { ip.ToXml(Earside.Left), ip.ToXml(Earside.Left, true), ip.ToXml(Earside.Undefined), Find("BC71").ToXml(Earside.Binaural) });
            // A transducer type outside the enum throws when written.
            Assert.Throws<ArgumentOutOfRangeException>(() => new Transducer("X", (TransducerType)9).ToXml(Earside.Left));
        }

        [Fact]
        public void TransducerMapping_NamesNoahTransducersPerFormat()
        {
            // Builds an insert transducer with the given id and maps it to the standard's
            // transducer literal for a format.
            string Noah(string id, int format) => new Transducer(id, TransducerType.Insert).ToXml(format);
            // Ids match regardless of case. IP30 is named only from 502 on, and 501 writes
            // "User1". BC71 writes "B71", and BC81 writes "B81" in 502 but "B71" in 500. An empty
            // id writes "Unknown".
            Assert.Equal(new[] { "TDH39", "IP30", "User1", "B71", "B81", "B71", "Unknown" }, new[] { Noah("tdh39", 500), Noah("IP30", 502),
                Noah("IP30", 501), Noah("BC71", 502), Noah("BC81", 502), Noah("BC81", 500), Noah("", 502) });
        }

        [Fact]
        public void ToTransducer_FindsOrCreatesTransducer()
        {
            // Builds an element with a SignalOutput and an optional TransducerType child under the
            // Stimulus or Masking prefix. It then reads the transducer for that side.
            static ITransducer Of(string output, string id, string side = "Stimulus") => new XElement("C", new XElement(side + "SignalOutput", output),
                id == null ? null : new XElement(side + "TransducerType", id)).ToTransducer(side == "Masking");
            // Known ids, unknown bone ids and missing ids resolve to the registered instances. For
            // example, a bone output with "B72" or no id gives the registered BC71.
            Assert.Equal(new[] { Find("TDH39"), Find("BC71"), Find("BC71"), Find("TDH39") },
                new[] { Of("AirConductorRight", "tdh39"), Of("BoneConductorLeft", "B72"), Of("BoneConductorLeft", null), Of("AirConductorRight", null, "Masking") });
            // Other combinations build new transducers named after the output kind: bone gives
            // Bone/Unknown, insert gives IP/Insert/IP, and a user output gives
            // Undefined/Insert/Unknown.
            Assert.Equal(new[] { "Bone Bone Unknown", "IP Insert IP", "Undefined Insert Unknown" },
                new[] { Of("BoneConductorRight", "B81"), Of("InsertPhoneRight", "DD45", "Masking"), Of("User1", "User1") }.Select(t => $"{t.Id} {t.Type} {t.SubType}"));
        }

        [Fact]
        public void ThresholdMapping_FollowsTheElementName()
        {
            // The element name decides the type. A null element gives Unknown instead of throwing.
            Assert.Equal((ThresholdType.UCL, ThresholdType.Unknown, ThresholdType.Unknown), (new XElement(XName.Get("SpeechUncomfortableLevel", Ns)).ToThresholdType(),
                new XElement("SpeechReceptionThresholdAudiogram").ToThresholdType(), ((XElement)null).ToThresholdType()));
        }

        [Fact]
        public void FittingRules_TranslateBothWays()
        {
            // NAL_R7 writes the plain "NAL" literal.
            Assert.Equal("NAL", FittingPrescriptionType.NAL_R7.ToXml());
            // Every rule must read back to itself from its own literal.
            foreach (FittingPrescriptionType rule in Enum.GetValues<FittingPrescriptionType>())
                Assert.Equal(rule, rule.ToXml().ToFittingPrescriptionType(null));
            // Literals match regardless of case. For "User1" the second argument is parsed
            // instead, and an unparseable one gives NAL.
            Assert.Equal(new[] { FittingPrescriptionType.NAL_RP, FittingPrescriptionType.DSL_50_65, FittingPrescriptionType.NAL },
                new[] { "nalprof".ToFittingPrescriptionType(null), "User1".ToFittingPrescriptionType("dsl_50_65"), "User1".ToFittingPrescriptionType("x") });
        }

        [Fact]
        public void ToFractionString_RoundsMidpointsAwayFromZeroInvariantly()
        {
            // The culture is changed to one with a decimal comma and restored before any
            // assertion, so a failing assertion cannot leave it changed.
            CultureInfo culture = CultureInfo.CurrentCulture;
            CultureInfo.CurrentCulture = new CultureInfo("de-DE");
            string[] texts = { 2.25.ToFractionString(), (-2.25).ToFractionString(), 0.125.ToFractionString(2), 2.5.ToFractionString(0), 40.ToFractionString() };
            CultureInfo.CurrentCulture = culture;
            // The results show a point separator in any culture, midpoints rounded away from zero,
            // and one decimal by default: 2.25 gives "2.3", 0.125 with two digits gives "0.13", 40
            // gives "40.0".
            Assert.Equal(new[] { "2.3", "-2.3", "0.13", "3", "40.0" }, texts);
        }

        [Fact]
        public void Convert_LogsMalformedNumberAndGivesDefault()
        {
            // Console.Error is redirected so the test can check what a failed parse logs. It is
            // restored before the assertions.
            TextWriter stderr = Console.Error;
            var log = new StringWriter();
            Console.SetError(log);
            // "12.7" read as int gives 12. An empty value and "4O.5" (letter O) give the supplied
            // default 5.0. Read as int?, "12.7" gives null.
            var values = (X("12.7").Convert<int>(), X("").Convert(5.0), X("4O.5").Convert(5.0), X("12.7").Convert<int?>());
            Console.SetError(stderr);
            Assert.Equal((12, 5.0, 5.0, (int?)null), values);
            // Only the malformed text is expected in the log.
            Assert.Contains("4O.5", log.ToString());
        }
    }
}
