/*
 * Tests the hearing instrument test reader and writer on the sample hit.xml. The reader must give
 * one set per test in file order. Written XML must read back to the same curves, whether the sets
 * are retyped to concrete curve classes or passed as read. The writer must cap curves, points and
 * outputs. Empty tests are dropped, and curves of one test are grouped. Signal and output literals
 * map one way on reading and another on writing. Typed rebuilds a read set as a set of its
 * concrete curve class. Describe flattens a curve to an invariant-culture string, so whole
 * sessions can be compared as text.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Common.Data.Hit.AttackRelease;
using Common.Data.Hit.BatteryCurrent;
using Common.Data.Hit.Common;
using Common.Data.Hit.EquivInputNoise;
using Common.Data.Hit.HarmonicDistortion;
using Common.Data.Hit.InputOutput;
using Common.Interfaces.Core.Common;
using Common.Interfaces.Core.Hit;
using Common.Interfaces.Core.Hit.Tests;
using Common.Interfaces.Data;
using Common.Interfaces.Enums;
using Xunit;
using static System.FormattableString;

namespace NoahData.Tests
{
    public class HitTests
    {
        /// <summary>
        /// The default namespace of the standard's root and every element under it.
        /// </summary>
        private static readonly XNamespace Ns = "http://www.himsa.com/Measurement/HearingInstrumentTest";

        /// <summary>
        /// One point at 1000 Hz, input 50, output 90. Tests change the frequency by replacing
        /// "1000", which occurs only there.
        /// </summary>
        private const string Point = "<Point><Frequency>1000</Frequency><Input>50</Input><Output>90</Output></Point>";

        /// <summary>
        /// The test elements in the order the reader returns sets and the writer writes them.
        /// </summary>
        private static readonly string[] TestElements =
        {
            "SaturationResponse", "FullOnGain", "FrequencyResponse", "BatteryMeasurement", "SecondThirdHarmonicDistortion",
            "EquivalentInputNoiseMeasurement", "InputOutput", "AttackRecoverCurve", "InductionCoil",
        };

        [Fact]
        public void HitSample_ReadsOneSetPerTestWithTheFileValues()
        {
            var sets = Samples.Load("hit.xml");

            // Every set's test id must map back to its element name, in file order.
            Assert.Equal(TestElements, sets.Select(s => s.TestId.ToElmentName()));
            // Each line is curve class, signal, output, level and frequency, then
            // frequency:input:output points. Harmonic distortion adds thd and noise adds ein. The
            // attack/release line lists time:output points with their times instead.
            Assert.Equal(new[]
            {
                "HitProbeCurveData Tone InternalBox 90 0 | 500:90:112.5 1000:90:118 2000:90:115.5",
                "HitProbeCurveData Tone InternalBox 50 0 | 500:50:88 1000:50:95.5 2000:50:92",
                "HitProbeCurveData PinkNoise InternalBox 60 0 | 250:60:78.5 1000:60:90 4000:60:84.5",
                "BatteryCurrentCurveData Tone InternalBox 65 1000 | 500:1.1:0 1000:1.25:0 2000:1.2:0",
                "HarmonicDistortionCurveData Tone InternalBox 70 500 | 500:0:95 1000:0:62.5 1500:0:58 thd 2",
                "EquivInputNoiseCurveData WhiteNoise InternalBox 50 0 | 1000:50:85 1600:50:84 2500:50:80.5 ein 24.5",
                "InputOutputCurveData Tone InternalBox 0 2000 | 2000:50:80 2000:70:95.5 2000:90:105",
                "AttackReleaseCurveData Tone InternalBox 55 2000 step 35 attack 0:90 2:85.5 4:80 in 5 after 1 release 0:80 20:84 40:88.5 60:90 in 50 after 10",
                "HitProbeCurveData Tone InternalBoxInductionCoil 31 0 | 500:31:78 1000:31:86.5 2000:31:83",
            }, sets.Select(s => Describe(Assert.Single((HitDataSet<IHitCurveData>)s))));
        }

        [Fact]
        public void TypedHitSession_WritesEachTestAndReadsBackTheSamePoints()
        {
            var read = Samples.Load("hit.xml");
            var typed = read.Select(Typed).ToList();
            ((HitDataSet<BatteryCurrentCurveData>)typed[3])[0].Conditions.HearingAidInfo = new HearingAidInfo { Voltage = 1.3 };
            ((HitDataSet<HitProbeCurveData>)typed[1])[0].Conditions.HearingAidInfo = new HearingAidInfo { Voltage = 1.25 };

            // Written without a format, the root gets Version "500".
            var root = Samples.Write(ModuleId.HIT, typed);

            Assert.Equal(Ns + "HIMSAHitStandard", root.Name);
            Assert.Equal("500", (string)root.Attribute("Version"));
            var tests = root.Element(Ns + "HearingInstrumentTest").Elements().ToList();
            Assert.Equal(TestElements, tests.Select(t => t.Name.LocalName));
            // The battery test carries its identification under BatteryConditions, the others
            // under MeasurementConditions. InputOutput is left out of this check.
            Assert.Equal(new[] { "XSPL90", "FullOnGain", "FrequencyResponse", "BatteryCurrent", "IntermodulationDistortion", "EquivalentInputNoise", "AttackRecovery", "InductionCoil" },
                tests.Where(t => t.Name.LocalName != "InputOutput")
                    .Select(t => t.Element(Ns + (t == tests[3] ? "BatteryConditions" : "MeasurementConditions")).Element(Ns + "MeasurementIdentification").Value));
            Assert.Equal("1300.000", tests[3].Element(Ns + "BatteryConditions").Element(Ns + "BatteryVoltage").Value);
            Assert.Equal("1250.000", tests[1].Element(Ns + "MeasurementConditions").Element(Ns + "BatteryVoltage").Value);

            // Voltages are not part of Describe, so this read-back compares test ids and points
            // only.
            var again = DataSetConverter.LoadFromXML(root).ToList();
            Assert.Equal(read.Select(s => s.TestId), again.Select(s => s.TestId));
            Assert.Equal(read.SelectMany(Curves).Select(Describe), again.SelectMany(Curves).Select(Describe));
        }

        [Fact]
        public void HitSessionAsRead_WritesEachTestAndReadsBackTheSamePoints()
        {
            var read = Samples.Load("hit.xml");

            // The sets are written exactly as the reader gave them, without retyping.
            var again = DataSetConverter.LoadFromXML(Samples.Write(ModuleId.HIT, read)).ToList();

            Assert.Equal(read.SelectMany(Curves).Select(Describe), again.SelectMany(Curves).Select(Describe));
        }

        [Fact]
        public void HitWriter_KeepsTheStandardsCountsOfCurvesPointsAndOutputs()
        {
            // Builds a set of three curves by default, each with 170 points from 100 Hz upward in
            // steps of 100.
            HitDataSet<T> Set<T>(TestId id, int points = 170, int curves = 3) where T : HitProbeCurveData, new()
            {
                var set = new HitDataSet<T>(id);
                set.AddRange(Enumerable.Range(0, curves).Select(_ => new T
                {
                    Conditions = new HitDataConditions { SignalType = HitSignalType.Tone, Level = 60, Frequency = 1000 },
                    Points = Enumerable.Range(1, points).Select(i => new ProbePoint(100 * i, 60, 80)).ToArray(),
                }));
                return set;
            }
            var attackRelease = new HitDataSet<AttackReleaseCurveData>(TestId.ATAK);
            for (var c = 0; c < 5; c++)
            {
                var curve = new AttackReleaseCurveData { Conditions = new HitDataConditions() };
                // Five attack/release curves, each with 257 attack and 257 release points, exceed
                // the limits below.
                curve.AttackPoints.AddRange(Enumerable.Range(0, 257).Select(i => new AttackReleasePoint(i, 80)));
                curve.ReleasePoints.AddRange(Enumerable.Range(0, 257).Select(i => new AttackReleasePoint(i, 70)));
                attackRelease.Add(curve);
            }

            var root = Samples.Write(ModuleId.HIT, new IDataSet[]
            {
                Set<HitProbeCurveData>(TestId.SAT), Set<HitProbeCurveData>(TestId.FOG), Set<HitProbeCurveData>(TestId.FreqResponse),
                Set<BatteryCurrentCurveData>(TestId.BatteryCurrent), Set<HarmonicDistortionCurveData>(TestId.IMD, 3),
                Set<EquivInputNoiseCurveData>(TestId.EIN), Set<InputOutputCurveData>(TestId.FreqInOut, 62), attackRelease,
                Set<HitProbeCurveData>(TestId.InductionCoil),
            });

            var tests = root.Element(Ns + "HearingInstrumentTest").Elements().ToList();
            // At most two curves per test are written, and attack/release keeps four of five.
            Assert.Equal(TestElements.SelectMany(n => Enumerable.Repeat(n, n == "AttackRecoverCurve" ? 4 : 2)), tests.Select(t => t.Name.LocalName));
            // Point counts per written test: 169 of 170 for most, 1 of 3 for harmonic distortion,
            // 61 of 62 for input/output. Attack/release has no direct points.
            var points = new Dictionary<string, int> { ["SecondThirdHarmonicDistortion"] = 1, ["InputOutput"] = 61, ["AttackRecoverCurve"] = 0 };
            Assert.All(tests, t => Assert.Equal(points.GetValueOrDefault(t.Name.LocalName, 169),
                t.Elements().Count(e => e.Name == Ns + "Point" || e.Name == Ns + "BatteryCurve")));
            // Four attack/release elements with an attack and a release curve each give 8 curves.
            // Each keeps 256 of 257 outputs.
            Assert.Equal(Enumerable.Repeat(256, 8), tests.SelectMany(t => t.Descendants(Ns + "Curve")).Select(c => c.Elements(Ns + "Output").Count()));
        }

        [Fact]
        public void HitReader_GroupsCurvesOfATestAndLeavesOutTestsWithoutPoints()
        {
            const string empty = "<MeasurementConditions/>";
            // Of three FullOnGain elements, only the two with points are kept. The frequency
            // response at 0 Hz, the battery test without a curve, and the empty attack/release
            // curves all leave no set.
            var sets = DataSetConverter.LoadFromXML(Hit(
                $"<FullOnGain>{empty}{Point}</FullOnGain>" +
                $"<FullOnGain>{empty}</FullOnGain>" +
                $"<FrequencyResponse>{empty}{Point.Replace("1000", "0")}</FrequencyResponse>" +
                "<BatteryMeasurement><BatteryConditions/></BatteryMeasurement>" +
                $"<AttackRecoverCurve>{empty}<AttackCurve><Curve/></AttackCurve><ReleaseCurve><Curve/></ReleaseCurve></AttackRecoverCurve>" +
                $"<FullOnGain>{empty}{Point.Replace("1000", "2000")}</FullOnGain>")).ToList();

            // Both FullOnGain curves land in one set, in document order. Empty conditions read as
            // Undefined and 0.
            var set = (HitDataSet<IHitCurveData>)Assert.Single(sets);
            Assert.Equal(TestId.FOG, set.TestId);
            Assert.Equal(new[] { "HitProbeCurveData Undefined Undefined 0 0 | 1000:50:90", "HitProbeCurveData Undefined Undefined 0 0 | 2000:50:90" },
                set.Select(Describe));
        }

        [Fact]
        public void HitSignalTypes_AreEachWrittenAsASignalTypeOfTheStandard()
        {
            var literals = new[] { "Undefined", "Tone", "Warble", "NarrNoise", "TwoTone", "WhiteNoise", "PinkNoise", "SpeechNoise", "Patient", "User1", "User2", "User3" };

            // Every enum value must write one of the literals listed, so no value is unmapped or
            // throws.
            Assert.All(Enum.GetValues<HitSignalType>(), s => Assert.Contains(s.ToXmlHit(), literals));
        }

        [Theory]
        [InlineData("Tone", "InternalBox", HitSignalType.Tone, HitOutputType.InternalBox, "Tone", "InternalBox")]
        [InlineData("User3", "FreeFieldInductionCoil", HitSignalType.User3, HitOutputType.InternalBoxInductionCoil, "User3", "InternalBoxCoil")]
        [InlineData("Warble", "InternalBoxCoil", HitSignalType.Warble, HitOutputType.InternalBoxInductionCoil, "WhiteNoise", "InternalBoxCoil")]
        [InlineData("SpeechNoise", "FreeField", HitSignalType.FilteredSpeechNoise, HitOutputType.Undefined, "SpeechNoise", "Undefined")]
        public void HitSignalAndOutput_AreReadByTheirLiteralAndWrittenThroughTheirMapping(string signal, string output,
            HitSignalType readSignal, HitOutputType readOutput, string writtenSignal, string writtenOutput)
        {
            var read = DataSetConverter.LoadFromXML(Hit(
                $"<FullOnGain><MeasurementConditions><SignalType>{signal}</SignalType><SignalOutput>{output}</SignalOutput><SignalLevel>65.5</SignalLevel></MeasurementConditions>" +
                Point + "</FullOnGain>")).Single();

            var conditions = ((HitProbeCurveData)((HitDataSet<IHitCurveData>)read)[0]).Conditions;
            Assert.Equal(readSignal, conditions.SignalType);
            Assert.Equal(readOutput, conditions.OutputType);
            Assert.Equal(65.5, conditions.Level);

            // The read set is retyped before writing, as in a session built by an application.
            var written = Samples.Write(ModuleId.HIT, new[] { Typed(read) }).Descendants(Ns + "MeasurementConditions").Single();
            Assert.Equal(writtenSignal, written.Element(Ns + "SignalType").Value);
            Assert.Equal(writtenOutput, written.Element(Ns + "SignalOutput").Value);
        }

        /// <summary>
        /// Wraps test elements in a format-500 root in the standard's namespace.
        /// </summary>
        private static string Hit(string tests) =>
            $"<HIMSAHitStandard Version=\"500\" xmlns=\"{Ns}\"><HearingInstrumentTest>{tests}</HearingInstrumentTest></HIMSAHitStandard>";

        /// <summary>
        /// Works only on sets as the reader gives them, where every curve is stored as
        /// IHitCurveData.
        /// </summary>
        private static IEnumerable<IHitCurveData> Curves(IDataSet set) => (HitDataSet<IHitCurveData>)set;

        /// <summary>
        /// The test id picks the curve class. Saturation, full-on gain, frequency response and
        /// induction coil all use the plain probe class.
        /// </summary>
        private static IDataSet Typed(IDataSet set) => set.TestId switch
        {
            TestId.BatteryCurrent => Typed<BatteryCurrentCurveData>(set),
            TestId.IMD => Typed<HarmonicDistortionCurveData>(set),
            TestId.EIN => Typed<EquivInputNoiseCurveData>(set),
            TestId.FreqInOut => Typed<InputOutputCurveData>(set),
            TestId.ATAK => Typed<AttackReleaseCurveData>(set),
            _ => Typed<HitProbeCurveData>(set),
        };

        /// <summary>
        /// Cast throws if a curve is not of the chosen class.
        /// </summary>
        private static IDataSet Typed<T>(IDataSet set) where T : IHitCurveData
        {
            var typed = new HitDataSet<T>(set.TestId);
            typed.AddRange(Curves(set).Cast<T>());
            return typed;
        }

        private static string Describe(IHitCurveData curve)
        {
            // Invariant formatting keeps decimal points the same under any current culture.
            string Of(HitDataConditions c) => Invariant($"{curve.GetType().Name} {c.SignalType} {c.OutputType} {c.Level} {c.Frequency}");
            string Times(List<AttackReleasePoint> points) => string.Join(" ", points.Select(p => Invariant($"{p.Time}:{p.Output}")));

            if (curve is AttackReleaseCurveData ar)
            {
                return Of(ar.Conditions) + Invariant($" step {ar.LevelStep} attack {Times(ar.AttackPoints)} in {ar.AttackTime} after {ar.AttackStartTime}") +
                    Invariant($" release {Times(ar.ReleasePoints)} in {ar.ReleaseTime} after {ar.ReleaseStartTime}");
            }
            var probe = (HitProbeCurveData)curve;
            var extra = probe switch
            {
                HarmonicDistortionCurveData h => Invariant($" thd {h.Thd}"),
                EquivInputNoiseCurveData e => Invariant($" ein {e.EquivNoise}"),
                _ => "",
            };
            return Of(probe.Conditions) + " | " + string.Join(" ", probe.Points.Select(p => Invariant($"{p.Frequency}:{p.Input}:{p.Output}"))) + extra;
        }
    }
}
