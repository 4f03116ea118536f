/*
 * Tests reading and writing real-ear measurement data sets through DataSetConverter, using the
 * sample file and data sets built in code. The Text overloads flatten each data set into one
 * string of conditions and points, so read, written and reread data can be compared as text.
 * Further tests check how curves are limited, ordered and resampled when written. Others cover the
 * octave recalculations and the mappings between XML signal and output literals and their enum
 * values. The writing tests go through Samples, which wraps the sets in a session for the REM
 * module.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Xml.Linq;
using Common.Data.Rem.Common;
using Common.Data.Rem.OcclusionEffect;
using Common.Data.Rem.Recd;
using Common.Data.Rem.ReXr;
using Common.Interfaces.Core.Common;
using Common.Interfaces.Data;
using Common.Interfaces.Enums;
using Common.SuiteTools;
using Xunit;

namespace NoahData.Tests
{
    public class RemTests
    {
        /// <summary>
        /// Namespace of the real-ear XML; every element lookup below must be qualified with it or
        /// it finds nothing.
        /// </summary>
        private static readonly XNamespace Ns = "http://www.himsa.com/Measurement/RealEar";
        /// <summary>
        /// Frequencies expected once fine curves are written: 1000 to 1189 Hz in six steps of about
        /// 2^(1/24), e.g. 1000 × 1.0293 ≈ 1029. The source curves cover the same span in eight
        /// steps.
        /// </summary>
        private const string FineAt24 = "1000 1029 1059 1091 1122 1155 1189";

        [Fact]
        public void ReadingTheSample_GivesTheFilesSetsConditionsAndPoints()
        {
            var dataSets = Samples.Load("rem.xml");

            Assert.Equal(new[] { TestId.Reur, TestId.Reor, TestId.Reig, TestId.Reag, TestId.Reoe, TestId.Recd }, dataSets.Select(d => d.TestId));
            // In each line the conditions come before ';', and curves of one set are joined by ' #
            // '. An occlusion curve shows its REUR and REOR points split by ' | '. The REAG set
            // holds a coarse tone curve and a fine noise curve of nine points.
            Assert.Equal(new[]
            {
                "WhiteNoise FreeField 65 0 False;250/65/66.5 1000/65/68 2000/65/79.5 4000/65/73",
                "WhiteNoise FreeField 65 0 False;250/65/64 1000/65/62.5 2000/65/60 4000/65/58.5",
                "FilteredSpeechNoise FreeField 65 0 False;250/65/3.5 1000/65/8 2000/65/14.5 4000/65/12",
                "Tone FreeField 55 0 False;250/55/70 1000/55/80.5 2000/55/88 4000/55/84.5 # FilteredSpeechNoise FreeField 70 0 False;" +
                    "1000/70/84 1022/70/84.5 1044/70/85 1067/70/85.5 1091/70/86 1114/70/86.5 1139/70/87 1164/70/87.5 1189/70/88",
                "Tone AirConduction 60 500 False;250/60/61 500/60/63.5 1000/60/62 | 250/60/75 500/60/72.5 1000/60/66",
                "Tone InternalBox 70 0 False;250/70/4 1000/70/7.5 2000/70/10 4000/70/13.5",
            }, dataSets.Select(Text));
            var reag = Curves(dataSets, TestId.Reag);
            // The two REAG curves are linked: the second was created exactly
            // LinkedDataTimeDifference seconds after the first.
            Assert.Equal(TimeSpan.FromSeconds(BaseRemCurveData.LinkedDataTimeDifference), reag[1].CreateTime - reag[0].CreateTime);
        }

        [Fact]
        public void WritingTheSample_GivesTheElementsAndReadsAgainIntoTheSameData()
        {
            var original = Samples.Load("rem.xml");
            // The vendor id is a shared static setting. It is set to 123 only for the write and
            // restored in finally, so a failing write does not leak it into later tests.
            int vendor = SuiteProps.Configuration.NoahVendorId;
            XElement xml;
            SuiteProps.Configuration.NoahVendorId = 123;
            try
            {
                xml = Samples.Write(ModuleId.REM, original);
            }
            finally
            {
                SuiteProps.Configuration.NoahVendorId = vendor;
            }

            Assert.Equal(Ns + "HIMSARemStandard", xml.Name);
            Assert.Equal("500", (string)xml.Attribute("Version"));
            // Each child of RealEarData is one written curve, and its MeasurementConditions name
            // the measurement it came from.
            var conditions = xml.Element(Ns + "RealEarData").Elements().Select(e => e.Element(Ns + "MeasurementConditions"));
            // Six sets give seven entries because each of the two REAG curves becomes its own
            // RealEarAidedResponse entry; the insertion response is written as compensated.
            Assert.Equal("RealEarUnaidedResponse UnaidedResponse, RealEarOccludedResponse OccludedResponse, RealEarInsertionResponse InsertionResponseCompensated, " +
                "RealEarAidedResponse AidedResponse, RealEarAidedResponse AidedResponse, OcclusionMeasurement OcclusionEffect, RealEarCoupler RealEarToCouplerDifference",
                string.Join(", ", conditions.Select(c => c.Parent.Name.LocalName + " " + c.Element(Ns + "MeasurementIdentification").Value)));
            // ManufacturerCode is taken from NoahVendorId, so every entry carries the 123 set
            // above.
            Assert.All(conditions, c => Assert.Equal("123", c.Element(Ns + "ManufacturerCode").Value));

            var again = DataSetConverter.LoadFromXML(xml).ToList();
            // Every set except REAG reads back to exactly the same text as the sample.
            Assert.Equal(original.Where(d => d.TestId != TestId.Reag).Select(Text), again.Where(d => d.TestId != TestId.Reag).Select(Text));
            // REAG comes back with its two curves swapped. The fine curve is first, keeping its
            // conditions but with its points moved onto the grid of FineAt24. The coarse curve is
            // second and unchanged.
            var reag = Curves(original, TestId.Reag);
            var reagAgain = Curves(again, TestId.Reag);
            Assert.Equal(Text(reag[1].Conditions), Text(reagAgain[0].Conditions));
            Assert.Equal(FineAt24, string.Join(" ", reagAgain[0].Points.Select(p => p.Frequency)));
            Assert.Equal(Text(reag[0]), Text(reagAgain[1]));
        }

        [Fact]
        public void WritesAtMostTheStandardsCountsNewestFirst()
        {
            // Fixed start time; curve i is created i minutes after it.
            var start = new DateTime(2024, 5, 6, 10, 0, 0);
            var conditions = new RemCurveConditions { SignalType = SignalType.PinkNoise, OutputType = RemOutputType.FreeField, SignalLevel = 65 };
            // Every point of curve i has output 60 + i, so the units digit of a written output
            // tells which curve it came from.
            ProbePoint[] Line(int i) => new[] { new ProbePoint(500, 65, 60 + i), new ProbePoint(1000, 65, 60 + i), new ProbePoint(2000, 65, 60 + i) };
            // Curves are added out of time order: with n = 7 the minutes come as 3, 0, 6, 1, 5, 2,
            // 4. Any ordering in the output must therefore come from the creation times.
            IEnumerable<int> Marks(int n) => new[] { 3, 0, 6, 1, 5, 2, 4 }.Where(i => i < n);
            ReXrDataSet ReXr(TestId id, int n)
            {
                var set = new ReXrDataSet(id);
                set.AddRange(Marks(n).Select(i => new RemCurveData { CreateTime = start.AddMinutes(i), Conditions = conditions, Points = Line(i) }));
                return set;
            }

            var occlusion = new OcclusionDataSet();
            occlusion.AddRange(Marks(4).Select(i => new OcclusionCurveData { CreateTime = start.AddMinutes(i), Conditions = conditions, ReurPoints = Line(i), ReorPoints = Line(i) }));
            var recd = new RecdDataSet();
            foreach (int i in Marks(2))
            {
                // RECD curves take their points through SetRecdPoints after being added, and Text
                // reads them back with CalcRecdPoints.
                recd.Add(new RecdCurveData { CreateTime = start.AddMinutes(i), Conditions = conditions });
                recd.Last().SetRecdPoints(Line(i));
            }

            var xml = Samples.Write(ModuleId.REM, new IDataSet[] { ReXr(TestId.Reur, 2), ReXr(TestId.Reor, 2), ReXr(TestId.Reig, 7), ReXr(TestId.Reag, 7), occlusion, recd });

            // For each written entry, takes the Output of its second child element and keeps the
            // character at index 1, the units digit of 60 + i; an output written as 65.0 gives
            // '5'. The digits are then joined per element name in written order.
            var written = xml.Element(Ns + "RealEarData").Elements()
                .GroupBy(e => e.Name.LocalName, e => e.Elements().ElementAt(1).Element(Ns + "Output").Value[1])
                .Select(g => g.Key + " " + string.Concat(g));
            // Expected limits, newest first: one curve for unaided, occluded and coupler, and five
            // for insertion and aided. Seven curves at minutes 0 to 6 give 6, 5, 4, 3, 2.
            // Occlusion keeps three of its four.
            Assert.Equal("RealEarUnaidedResponse 1, RealEarOccludedResponse 1, RealEarInsertionResponse 65432, " +
                "RealEarAidedResponse 65432, OcclusionMeasurement 321, RealEarCoupler 1", string.Join(", ", written));
        }

        [Fact]
        public void FineOcclusion_ComesOutWithReurAndReorOnOneGridOf24_UnequalPairsLeftOut()
        {
            // Nine points from 1000 to 1189 Hz, eight steps over the span that FineAt24 covers in
            // six; all outputs from one call are equal.
            ProbePoint[] Points(double output) => new[] { 1000, 1022, 1044, 1067, 1091, 1114, 1139, 1164, 1189 }.Select(f => new ProbePoint(f, 60, output)).ToArray();
            var conditions = new RemCurveConditions { SignalType = SignalType.Tone, OutputType = RemOutputType.FreeField, SignalLevel = 60 };
            // The second curve's REOR lacks its last point, so that pair is unequal and is
            // expected to be left out, leaving the single entry asserted below.
            var occlusion = new OcclusionDataSet
            {
                new OcclusionCurveData { Conditions = conditions, ReurPoints = Points(62), ReorPoints = Points(70) },
                new OcclusionCurveData { Conditions = conditions, ReurPoints = Points(62), ReorPoints = Points(70).Take(8).ToArray() },
            };

            var entry = Assert.Single(Samples.Write(ModuleId.REM, new IDataSet[] { occlusion }).Element(Ns + "RealEarData").Elements());

            string Frequencies(string name) => string.Join(" ", entry.Elements(Ns + name).Select(p => p.Element(Ns + "Frequency").Value));
            Assert.Equal(FineAt24, Frequencies("REUR"));
            Assert.Equal(FineAt24, Frequencies("REOR"));
            // A flat 70 dB REOR stays 70.0 at every resampled frequency.
            Assert.All(entry.Elements(Ns + "REOR"), p => Assert.Equal("70.0", p.Element(Ns + "Output").Value));

            ProbePoint[] Coarse(params int[] frequencies) => frequencies.Select(f => new ProbePoint(f, 60, 65)).ToArray();
            // Coarse REUR and REOR on different frequencies are still written, with REOR kept on
            // its own five frequencies rather than resampled.
            var unequalGrids = new OcclusionCurveData { Conditions = conditions, ReurPoints = Coarse(1000, 1189, 1414, 1682, 2000), ReorPoints = Coarse(1000, 1414, 2000, 2828, 4000) };
            var reor = Samples.Write(ModuleId.REM, new IDataSet[] { new OcclusionDataSet { unequalGrids } }).Descendants(Ns + "REOR");
            Assert.Equal("1000 1414 2000 2828 4000", string.Join(" ", reor.Select(p => p.Element(Ns + "Frequency").Value)));
        }

        [Theory]
        [InlineData(125, 8000, 19, 6)]
        [InlineData(1000, 2000, 25, 48)]
        [InlineData(125, 8000, 7, 1)]
        public void BandsPerOctave_CountsPointsOverTheOctavesOfTheCurve(int first, int last, int count, int expected)
        {
            // Spaces count points geometrically from first to last: point k is first ×
            // (last/first)^(k/(count−1)), rounded, so both ends are exact. For example, 1000 to
            // 2000 Hz with 25 points steps by 2^(1/24).
            var points = Enumerable.Range(0, count)
                .Select(k => new ProbePoint((int)Math.Round(first * Math.Pow((double)last / first, (double)k / (count - 1))), 65, 70))
                .ToArray();

            Assert.Equal(expected, OctaveRecalculations.BandsPerOctave(points));
        }

        [Fact]
        public void Calc_AveragesInPower_WithBinsBelow125DownToTheLowestFrequency()
        {
            var recalculations = new OctaveRecalculations();
            double[] outputs = { 60, 60, 70, 60, 60 };
            var points = new[] { 63, 100, 125, 160, 200 }.Select((f, i) => new ProbePoint(f, outputs[i] - 10, outputs[i])).ToArray();

            // Sets up third-octave bins from 63 to 200 Hz for the Calc call that follows.
            Assert.True(recalculations.CalcBins(3, 63, 200));
            var result = recalculations.Calc(points, true).ToList();

            // The bin below 125 Hz reaches down to the lowest frequency, 63, rather than stopping
            // at a band edge.
            Assert.Equal(new[] { 63, 99, 125, 157, 198 }, result.Select(p => p.Frequency));
            // Levels are averaged as power: 60, 70 and 60 dB give (10^6 + 10^7 + 10^6)/3 = 4×10^6,
            // about 66.02 dB, where a plain mean would give 63.33. Bins holding only 60 dB points
            // stay at 60.
            double[] expected = { 60, 10 * Math.Log10(4e6), 10 * Math.Log10(4e6), 10 * Math.Log10(4e6), 60 };
            for (int i = 0; i < expected.Length; i++)
            {
                Assert.Equal(expected[i], result[i].Output, 6);
                // Every input lies 10 dB below its output, so the power average of the inputs is
                // 10 dB lower too.
                Assert.Equal(expected[i] - 10, result[i].Input, 6);
            }

            // CalcBins from 0 Hz must finish and return true. Running it on a task lets a
            // ten-second wait fail the test instead of hanging the run.
            var fromZero = Task.Run(() => new OctaveRecalculations().CalcBins(3, 0, 200));
            Assert.True(fromZero.Wait(TimeSpan.FromSeconds(10)) && fromZero.Result);
        }

        /// <summary>
        /// Reading and writing are not inverse: a literal reads into an enum value that may be
        /// written under another name. For example, NarrNoise reads as NarrowSpectrum and is
        /// written as User3.
        /// </summary>
        [Theory]
        [InlineData("Tone", SignalType.Tone, "Tone")]
        [InlineData("NarrNoise", SignalType.NarrowSpectrum, "User3")]
        [InlineData("SpeechNoiseILTASS", SignalType.SpeechIntelligibilityIndex, "SpeechNoise")]
        [InlineData("ISTS", SignalType.UserDefined1, "User1")]
        [InlineData("IcraUrgnmn", SignalType.User1, "User1")]
        [InlineData("RainbowPassage", SignalType.Rainbow, "User3")]
        [InlineData("OwnVoice", SignalType.Microphone, "Undefined")]
        [InlineData("Other", SignalType.Unknown, "Undefined")]
        public void ToSignalRem_GivesSignalsThatToXmlRemWrites(string literal, SignalType signal, string written)
        {
            Assert.Equal(signal, new XElement(Ns + "SignalType", literal).ToSignalRem());
            Assert.Equal(written, signal.ToXmlRem());
        }

        [Fact]
        public void ToXmlRem_WritesWordAndPhonemeListsAsUser3_AndThrowsOnOtherSignals()
        {
            Assert.Equal("User3", SignalType.UserDefinedWordList1.ToXmlRem());
            Assert.Equal("User3", SignalType.UserDefinedPhonemeList10.ToXmlRem());
            // A signal with no written form, such as User4, throws ArgumentOutOfRangeException,
            // unlike Microphone and Unknown, which write Undefined.
            Assert.Throws<ArgumentOutOfRangeException>(() => SignalType.User4.ToXmlRem());
        }

        /// <summary>
        /// ExternalBox reads as InternalBox and FreeFieldInductionCoil as InternalBoxCoil, so those
        /// literals are written back under other names.
        /// </summary>
        [Theory]
        [InlineData("ExternalBox", RemOutputType.InternalBox, "InternalBox")]
        [InlineData("FreeFieldInductionCoil", RemOutputType.InternalBoxCoil, "InternalBoxCoil")]
        [InlineData("AC", RemOutputType.AirConduction, "AirConduction")]
        [InlineData("Undefined", RemOutputType.Unknown, "Undefined")]
        public void ToOutputRem_GivesOutputsThatToXmlWrites(string literal, RemOutputType output, string written)
        {
            Assert.Equal(output, new XElement(Ns + "SignalOutput", literal).ToOutputRem());
            Assert.Equal(written, output.ToXml());
        }

        /// <summary>
        /// 3, 6, 12 and 24 bands have names, while 48 writes Undefined.
        /// </summary>
        [Theory]
        [InlineData(3, "OneThirdOctave")]
        [InlineData(6, "OneSixthOctave")]
        [InlineData(12, "OneTwelfthOctave")]
        [InlineData(24, "OneTwentyFourthOctave")]
        [InlineData(48, "Undefined")]
        public void ToNoahBandPerOctave_NamesTheStandardsBands(int bands, string name)
        {
            Assert.Equal(name, bands.ToNoahBandPerOctave());
        }

        /// <summary>
        /// Requires exactly one set with the id, of type ReXrDataSet, and returns its curves in
        /// stored order.
        /// </summary>
        private static List<RemCurveData> Curves(IEnumerable<IDataSet> dataSets, TestId id) =>
            Assert.IsType<ReXrDataSet>(Assert.Single(dataSets, d => d.TestId == id)).ToList();

        /// <summary>
        /// Invariant formatting keeps decimal points as '.', and the trailing ';' separates the
        /// conditions from the points.
        /// </summary>
        private static string Text(RemCurveConditions c) =>
            FormattableString.Invariant($"{c.SignalType} {c.OutputType} {c.SignalLevel} {c.SignalFrequency} {c.InCoupler};");

        /// <summary>
        /// Each point is written as frequency/input/output, e.g. 250/65/66.5.
        /// </summary>
        private static string Text(ProbePoint[] points) =>
            string.Join(" ", points.Select(p => FormattableString.Invariant($"{p.Frequency}/{p.Input}/{p.Output}")));

        private static string Text(RemCurveData curve) => Text(curve.Conditions) + Text(curve.Points);

        /// <summary>
        /// The set's type picks how its curves are rendered; RECD points come from CalcRecdPoints,
        /// and any other set type throws with its type name.
        /// </summary>
        private static string Text(IDataSet set) => string.Join(" # ", set switch
        {
            ReXrDataSet curves => curves.Select(Text),
            OcclusionDataSet curves => curves.Select(c => Text(c.Conditions) + Text(c.ReurPoints) + " | " + Text(c.ReorPoints)),
            RecdDataSet curves => curves.Select(c => Text(c.Conditions) + Text(c.CalcRecdPoints())),
            _ => throw new ArgumentException(set.GetType().Name),
        });
    }
}
