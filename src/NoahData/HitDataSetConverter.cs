/*
 * Converts HIT measurement XML to in-memory curve data sets and back again. GetDataSet walks the
 * children of the HearingInstrumentTest element and picks a converter by element name. It drops
 * curves that come out empty and appends the rest to one HitDataSet per TestId, creating that set
 * on first use. GenerateXml(ISession) goes the other way: for each TestId in a fixed order it
 * takes the session's matching set, keeps only the expected curve type, and writes a limited
 * number of curves under a HearingInstrumentTest element inside a HIMSAHitStandard root. Each
 * written curve starts with a conditions block from ToXml or ToXmlBc, followed by its points,
 * which are capped at fixed counts.
 */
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
using Common.SuiteTools;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace NoahData
{
    /// <summary>
    /// Every member is static and the only fields are constants, so no state is shared between
    /// calls and reading and writing can run in any order.
    /// </summary>
    internal static class HitDataSetConverter
    {
        /// <summary>
        /// Written as BatteryPillType when the hearing aid info or its battery pill is missing.
        /// </summary>
        private const string s_Undefined = "Undefined";
        /// <summary>
        /// Shared by the reader and by ToXml, so a conditions block written here is found again
        /// under the same name on read.
        /// </summary>
        private const string s_MeasurementConditions = "MeasurementConditions";
        /// <summary>
        /// Data sets appear in the result in the order their kind first occurs in the XML, and
        /// every later element of the same kind is appended to that same set. Unknown element names
        /// are ignored.
        /// </summary>
        public static IEnumerable<IDataSet> GetDataSet(XElement xElement)
        {
            var result = new List<IDataSet>();
            // Nodes yields every child node, including text and comments, so the type test below
            // skips anything that is not an element.
            foreach (var node in xElement.NoahHitElements("HearingInstrumentTest").Nodes())
            {
                if (node is XElement xNode)
                {
                    switch (xNode.Name.LocalName)
                    {
                        case "SaturationResponse":
                            {
                                var data = ConvertToHitCurve(xNode);
                                // Inside the switch, continue moves straight to the next node, so
                                // an empty curve never creates or grows a data set. For example, a
                                // SaturationResponse whose points all have frequency 0 ends up
                                // with no points after ConvertToHitCurve filters them, and it is
                                // skipped.
                                if (data.Points.Length == 0)
                                {
                                    continue;
                                }
                                // Every entry this method adds is a HitDataSet<IHitCurveData>, so
                                // the as-cast finds the set created for an earlier element of the
                                // same kind.
                                var source = result.FirstOrDefault(n => n.TestId == TestId.EJC46BtinkSaturationResponse) as HitDataSet<IHitCurveData>;
                                if (source == null)
                                {
                                    source = new HitDataSet<IHitCurveData>(TestId.EJC46BtinkSaturationResponse);
                                    result.Add(source);
                                }
                                source.Add(data);
                                break;
                            }
                        case "FullOnGain":
                            {
                                var data = ConvertToHitCurve(xNode);
                                if (data.Points.Length == 0)
                                {
                                    continue;
                                }
                                var source = result.FirstOrDefault(n => n.TestId == TestId.EJC47BtinkFoUlg) as HitDataSet<IHitCurveData>;
                                if (source == null)
                                {
                                    source = new HitDataSet<IHitCurveData>(TestId.EJC47BtinkFoUlg);
                                    result.Add(source);
                                }
                                source.Add(data);
                                break;
                            }
                        case "FrequencyResponse":
                            {
                                var data = ConvertToHitCurve(xNode);
                                if (data.Points.Length == 0)
                                {
                                    continue;
                                }
                                var source = result.FirstOrDefault(n => n.TestId == TestId.EJC49BtinkFrequencyResponse) as HitDataSet<IHitCurveData>;
                                if (source == null)
                                {
                                    source = new HitDataSet<IHitCurveData>(TestId.EJC49BtinkFrequencyResponse);
                                    result.Add(source);
                                }
                                source.Add(data);
                                break;
                            }
                        case "BatteryMeasurement":
                            {
                                // Battery data has its own converter and reads BatteryConditions,
                                // but it is grouped the same way as the probe curves.
                                var data = ConvertToBatteryCurrentDataCurve(xNode);
                                if (data.Points.Length == 0)
                                {
                                    continue;
                                }
                                var source = result.FirstOrDefault(n => n.TestId == TestId.EJC52BtinkBatteryCurrent) as HitDataSet<IHitCurveData>;
                                if (source == null)
                                {
                                    source = new HitDataSet<IHitCurveData>(TestId.EJC52BtinkBatteryCurrent);
                                    result.Add(source);
                                }
                                source.Add(data);
                                break;
                            }
                        case "SecondThirdHarmonicDistortion":
                            {
                                // The harmonic converter always builds three points, so this empty
                                // check does not skip harmonic elements that have a Point.
                                var data = ConvertToHarmonicDistortionDataCurve(xNode);
                                if (data.Points.Length == 0)
                                {
                                    continue;
                                }
                                var source = result.FirstOrDefault(n => n.TestId == TestId.EJC51BtinkHarmonicDistortion) as HitDataSet<IHitCurveData>;
                                if (source == null)
                                {
                                    source = new HitDataSet<IHitCurveData>(TestId.EJC51BtinkHarmonicDistortion);
                                    result.Add(source);
                                }
                                source.Add(data);
                                break;
                            }
                        case "EquivalentInputNoiseMeasurement":
                            {
                                var data = ConvertToEquivInputNoiseDataCurve(xNode);
                                if (data.Points.Length == 0)
                                {
                                    continue;
                                }
                                var source = result.FirstOrDefault(n => n.TestId == TestId.EJC50BtinkEquivInputNoise) as HitDataSet<IHitCurveData>;
                                if (source == null)
                                {
                                    source = new HitDataSet<IHitCurveData>(TestId.EJC50BtinkEquivInputNoise);
                                    result.Add(source);
                                }
                                source.Add(data);
                                break;
                            }
                        case "InputOutput":
                            {
                                var data = ConvertToInputOutputDataCurve(xNode);
                                if (data.Points.Length == 0)
                                {
                                    continue;
                                }
                                var source = result.FirstOrDefault(n => n.TestId == TestId.EJC53BtinkInputOutputCurve) as HitDataSet<IHitCurveData>;
                                if (source == null)
                                {
                                    source = new HitDataSet<IHitCurveData>(TestId.EJC53BtinkInputOutputCurve);
                                    result.Add(source);
                                }
                                source.Add(data);
                                break;
                            }
                        case "AttackRecoverCurve":
                            {
                                var data = ConvertToAttackReleaseDataCurve(xNode);
                                // Only the attack curve decides whether the element is kept; a
                                // curve with attack outputs but no release outputs is still added.
                                if (data.AttackPoints.Count <= 0)
                                {
                                    continue;
                                }
                                var source = result.FirstOrDefault(n => n.TestId == TestId.EJC54BtinkAttackRelease) as HitDataSet<IHitCurveData>;
                                if (source == null)
                                {
                                    source = new HitDataSet<IHitCurveData>(TestId.EJC54BtinkAttackRelease);
                                    result.Add(source);
                                }
                                source.Add(data);
                                break;
                            }
                        case "InductionCoil":
                            {
                                var data = ConvertToHitCurve(xNode);
                                if (data.Points.Length == 0)
                                {
                                    continue;
                                }
                                var source = result.FirstOrDefault(n => n.TestId == TestId.EJC55BtinkInductionCoil) as HitDataSet<IHitCurveData>;
                                if (source == null)
                                {
                                    source = new HitDataSet<IHitCurveData>(TestId.EJC55BtinkInductionCoil);
                                    result.Add(source);
                                }
                                source.Add(data);
                                break;
                            }
                    }
                }
            }
            // The list is returned as built; an input with no recognised, non-empty elements gives
            // an empty sequence.
            return result;
        }

        /// <summary>
        /// Reads only the first Point element. From its one Frequency it builds three points at the
        /// fundamental and its second and third multiples, with outputs Fx1, Fx2 and Fx3. For
        /// example, Frequency 1000 gives points at 1000, 2000 and 3000, each with input 0.
        /// </summary>
        private static HarmonicDistortionCurveData ConvertToHarmonicDistortionDataCurve(XElement xNode)
        {
            var data = new HarmonicDistortionCurveData { Conditions = ConvertToCurveDataConditions(xNode.NoahHitElement(s_MeasurementConditions)) };
            var dataNode = xNode.NoahHitElements("Point").FirstOrDefault();
            data.Frequency = dataNode.NoahHitElement("Frequency").Convert(0);


            data.Points = new[]
            {
                new ProbePoint(data.Frequency, 0, dataNode.NoahHitElement("Fx1").Convert(0.0)),
                new ProbePoint(data.Frequency*2, 0, dataNode.NoahHitElement("Fx2").Convert(0.0)),
                new ProbePoint(data.Frequency*3, 0, dataNode.NoahHitElement("Fx3").Convert(0.0))
            };
            // The ThirdHD value is kept separately as Thd and is written back with two decimals.
            data.Thd = dataNode.NoahHitElement("ThirdHD").Convert(0.0);
            return data;
        }

        /// <summary>
        /// The time axis is rebuilt from Resolution, because the XML stores only the output levels.
        /// The first sample is at 0 and each later one is one Resolution further on. For example,
        /// Resolution 2 with outputs a, b, c gives points at times 0, 2 and 4.
        /// </summary>
        private static AttackReleaseCurveData ConvertToAttackReleaseDataCurve(XElement xNode)
        {
            var data = new AttackReleaseCurveData { Conditions = ConvertToCurveDataConditions(xNode.NoahHitElement(s_MeasurementConditions)), LevelStep = xNode.NoahHitElement("LevelStep").Convert(0.0) };

            var dataNode = xNode.NoahHitElement("AttackCurve");
            var res = dataNode.NoahHitElement("Resolution").Convert(0.0);
            var x1 = 0.0;
            foreach (var v in dataNode.NoahHitElement("Curve").NoahHitElements("Output"))
            {
                var point = new AttackReleasePoint(x1, v.Convert(0.0));
                data.AttackPoints.Add(point);
                x1 += res;
            }
            // Result and PreDelay of the attack curve become AttackTime and AttackStartTime.
            data.AttackTime = dataNode.NoahHitElement("Result").Convert(0.0);
            data.AttackStartTime = dataNode.NoahHitElement("PreDelay").Convert(0.0);

            // The same variables are reused for the release curve, with x1 reset so release times
            // also start at 0.
            dataNode = xNode.NoahHitElement("ReleaseCurve");
            res = dataNode.NoahHitElement("Resolution").Convert(0.0);
            x1 = 0.0;
            foreach (var v in dataNode.NoahHitElement("Curve").NoahHitElements("Output"))
            {
                var point = new AttackReleasePoint(x1, v.Convert(0.0));
                data.ReleasePoints.Add(point);
                x1 += res;
            }
            data.ReleaseTime = dataNode.NoahHitElement("Result").Convert(0.0);
            data.ReleaseStartTime = dataNode.NoahHitElement("PreDelay").Convert(0.0);

            return data;
        }

        /// <summary>
        /// All points share one frequency, data.Frequency, which is read once after Conditions is
        /// set. This matches ToXmlIo, which writes no frequency per point. Points are not filtered
        /// by frequency here.
        /// </summary>
        private static InputOutputCurveData ConvertToInputOutputDataCurve(XElement xNode)
        {
            var data = new InputOutputCurveData { Conditions = ConvertToCurveDataConditions(xNode.NoahHitElement(s_MeasurementConditions)) };
            var freq = data.Frequency;
            var points = new List<ProbePoint>();
            foreach (var dataNode in xNode.NoahHitElements("Point"))
            {
                var point = new ProbePoint(freq, dataNode.NoahHitElement("Input").Convert(0.0), dataNode.NoahHitElement("Output").Convert(0.0));
                points.Add(point);
            }
            data.Points = points.ToArray();
            return data;
        }

        /// <summary>
        /// Each point keeps its own Frequency and, unlike ConvertToHitCurve, zero frequencies are
        /// kept. The single EquivalentRootMeanSquare value is read from the curve element, not from
        /// a point.
        /// </summary>
        private static EquivInputNoiseCurveData ConvertToEquivInputNoiseDataCurve(XElement xNode)
        {
            var data = new EquivInputNoiseCurveData { Conditions = ConvertToCurveDataConditions(xNode.NoahHitElement(s_MeasurementConditions)) };
            var points = new List<ProbePoint>();
            foreach (var dataNode in xNode.NoahHitElements("Point"))
            {
                var freq = dataNode.NoahHitElement("Frequency").Convert(0);
                var point = new ProbePoint(freq, dataNode.NoahHitElement("Input").Convert(0.0), dataNode.NoahHitElement("Output").Convert(0.0));
                points.Add(point);
            }
            data.Points = points.ToArray();
            data.EquivNoise = xNode.NoahHitElement("EquivalentRootMeanSquare").Convert(0.0);
            return data;
        }

        /// <summary>
        /// Each BatteryCurve element becomes a ProbePoint whose Input holds the current and whose
        /// Output is 0. GenerateXml(BatteryCurrentCurveData) reads Input back as the current, so
        /// the two must stay paired.
        /// </summary>
        private static BatteryCurrentCurveData ConvertToBatteryCurrentDataCurve(XElement xNode)
        {
            var data = new BatteryCurrentCurveData
            {
                Conditions = ConvertToCurveDataConditions(xNode.NoahHitElement("BatteryConditions")),
            };
            var points = new List<ProbePoint>();
            foreach (var dataNode in xNode.NoahHitElements("BatteryCurve"))
            {
                var point = new ProbePoint(dataNode.NoahHitElement("Frequency").Convert(0), dataNode.NoahHitElement("Current").Convert(0.0), 0.0);
                points.Add(point);
            }
            data.Points = points.ToArray();

            return data;
        }

        /// <summary>
        /// A point whose Frequency converts to 0 or less is dropped, so a missing or unreadable
        /// frequency leaves no point. Input and Output are kept as read.
        /// </summary>
        private static HitProbeCurveData ConvertToHitCurve(XElement xNode)
        {
            var data = new HitProbeCurveData { Conditions = ConvertToCurveDataConditions(xNode.NoahHitElement(s_MeasurementConditions)) };
            var points = new List<ProbePoint>();
            foreach (var dataNode in xNode.NoahHitElements("Point"))
            {
                var point = new ProbePoint(dataNode.NoahHitElement("Frequency").Convert(0), dataNode.NoahHitElement("Input").Convert(0.0), dataNode.NoahHitElement("Output").Convert(0.0));
                if (point.Frequency > 0)
                {
                    points.Add(point);
                }
            }
            data.Points = points.ToArray();
            return data;
        }

        /// <summary>
        /// A missing SignalType element gives a null Value, so TryParse fails and the type becomes
        /// Undefined. Text that matches no HitSignalType name also fails. Level defaults to 0.0 and
        /// Frequency to 0 through Convert.
        /// </summary>
        private static HitDataConditions ConvertToCurveDataConditions(XElement noahElement)
        {
            return new HitDataConditions
            {
                SignalType = System.Enum.TryParse(noahElement.NoahHitElement("SignalType")?.Value, out HitSignalType signalType) ? signalType : HitSignalType.Undefined,
                OutputType = noahElement.NoahHitElement("SignalOutput").ToOutputHit(),
                Level = noahElement.NoahHitElement("SignalLevel").Convert(0.0),
                Frequency = noahElement.NoahHitElement("SignalFrequency").Convert(0)
            };
        }

        /// <summary>
        /// Tests are written in a fixed order: saturation, full-on gain, frequency response,
        /// battery current, harmonic distortion, equivalent input noise, input/output,
        /// attack/release, then induction coil. At most two curves are written per test, and four
        /// for attack/release. OfType drops curves of any other class, so for example a battery
        /// curve held in the saturation set is not written.
        /// </summary>
        public static NoahHitXElement GenerateXml(ISession session)
        {
            var noahXml = new NoahHitXElement("HIMSAHitStandard");
            // The root carries the module version that ToNoahFormat produces for ModuleId.Hit.
            noahXml.SetAttributeValue("Version", ModuleId.Hit.ToNoahFormat());
            var hitTest = new NoahHitXElement("HearingInstrumentTest");
            noahXml.Add(hitTest);
            var count = 0;
            var dataSet = session.FirstOrDefault(n => n.TestId == TestId.EJC46BtinkSaturationResponse);
            // The result is null when the session has no set with this TestId, or when the set
            // cannot be viewed as IHitCurveData; the if then skips the test.
            var hitDataSetSaturation = (dataSet as IEnumerable<IHitCurveData>)?.OfType<HitProbeCurveData>();
            if (hitDataSetSaturation != null)
            {
                foreach (var data in hitDataSetSaturation)
                {
                    // A curve with null Points gives null, and XContainer.Add ignores null
                    // content. Such a curve still uses one of the two slots counted below.
                    hitTest.Add(GenerateXml(data, dataSet.TestId));
                    // Because count is incremented before the test, the loop stops right after the
                    // second curve is added.
                    if (++count >= 2)
                    {
                        break;
                    }
                }
            }

            // The counter is reset so each test gets its own limit.
            count = 0;
            dataSet = session.FirstOrDefault(n => n.TestId == TestId.EJC47BtinkFoUlg);
            var hitDataSetFullOnGain = (dataSet as IEnumerable<IHitCurveData>)?.OfType<HitProbeCurveData>();
            if (hitDataSetFullOnGain != null)
            {
                foreach (var data in hitDataSetFullOnGain)
                {
                    hitTest.Add(GenerateXml(data, dataSet.TestId));
                    if (++count >= 2)
                    {
                        break;
                    }
                }
            }

            count = 0;
            dataSet = session.FirstOrDefault(n => n.TestId == TestId.EJC49BtinkFrequencyResponse);
            var hitDataSetFrequencyResponse = (dataSet as IEnumerable<IHitCurveData>)?.OfType<HitProbeCurveData>();
            if (hitDataSetFrequencyResponse != null)
            {
                foreach (var data in hitDataSetFrequencyResponse)
                {
                    hitTest.Add(GenerateXml(data, dataSet.TestId));
                    if (++count >= 2)
                    {
                        break;
                    }
                }
            }


            count = 0;
            dataSet = session.FirstOrDefault(n => n.TestId == TestId.EJC52BtinkBatteryCurrent);
            // Battery sets are filtered to BatteryCurrentCurveData, which selects the overload
            // that writes BatteryConditions.
            var hitDataSetBatteryCurrent = (dataSet as IEnumerable<IHitCurveData>)?.OfType<BatteryCurrentCurveData>();
            if (hitDataSetBatteryCurrent != null)
            {
                foreach (var data in hitDataSetBatteryCurrent)
                {
                    hitTest.Add(GenerateXml(data, dataSet.TestId));
                    if (++count >= 2)
                    {
                        break;
                    }
                }
            }

            count = 0;
            dataSet = session.FirstOrDefault(n => n.TestId == TestId.EJC51BtinkHarmonicDistortion);
            var hitDataSetHarmonicDist = (dataSet as IEnumerable<IHitCurveData>)?.OfType<HarmonicDistortionCurveData>();
            if (hitDataSetHarmonicDist != null)
            {
                foreach (var data in hitDataSetHarmonicDist)
                {
                    hitTest.Add(GenerateXml(data, dataSet.TestId));
                    if (++count >= 2)
                    {
                        break;
                    }
                }
            }

            count = 0;
            dataSet = session.FirstOrDefault(n => n.TestId == TestId.EJC50BtinkEquivInputNoise);
            var hitDataSetEquivInput = (dataSet as IEnumerable<IHitCurveData>)?.OfType<EquivInputNoiseCurveData>();
            if (hitDataSetEquivInput != null)
            {
                foreach (var data in hitDataSetEquivInput)
                {
                    hitTest.Add(GenerateXml(data, dataSet.TestId));
                    if (++count >= 2)
                    {
                        break;
                    }
                }
            }

            count = 0;
            dataSet = session.FirstOrDefault(n => n.TestId == TestId.EJC53BtinkInputOutputCurve);
            var hitDataSetInputOutput = (dataSet as IEnumerable<IHitCurveData>)?.OfType<InputOutputCurveData>();
            if (hitDataSetInputOutput != null)
            {
                foreach (var data in hitDataSetInputOutput)
                {
                    hitTest.Add(GenerateXml(data, dataSet.TestId));
                    if (++count >= 2)
                    {
                        break;
                    }
                }
            }

            count = 0;
            dataSet = session.FirstOrDefault(n => n.TestId == TestId.EJC54BtinkAttackRelease);
            var hitDataSetAttackRelease = (dataSet as IEnumerable<IHitCurveData>)?.OfType<AttackReleaseCurveData>();
            if (hitDataSetAttackRelease != null)
            {
                foreach (var data in hitDataSetAttackRelease)
                {
                    hitTest.Add(GenerateXml(data, dataSet.TestId));
                    // Attack/release allows four curves instead of two.
                    if (++count >= 4)
                    {
                        break;
                    }
                }
            }

            count = 0;
            dataSet = session.FirstOrDefault(n => n.TestId == TestId.EJC55BtinkInductionCoil);
            var hitDataSetInductionCoil = (dataSet as IEnumerable<IHitCurveData>)?.OfType<HitProbeCurveData>();
            if (hitDataSetInductionCoil != null)
            {
                foreach (var data in hitDataSetInductionCoil)
                {
                    hitTest.Add(GenerateXml(data, dataSet.TestId));
                    if (++count >= 2)
                    {
                        break;
                    }
                }
            }
            // Tests with no matching data set add nothing, so an empty session gives a root that
            // holds only an empty HearingInstrumentTest element.
            return noahXml;
        }

        /// <summary>
        /// Elements are written in this order: manufacturer, device type, signal type, output,
        /// optional frequency, optional level with one decimal, battery pill, optional voltage,
        /// coupler flag and measurement id. Frequency comes before level here, while ToXmlBc writes
        /// level first.
        /// </summary>
        public static NoahHitXElement ToXml(this HitDataConditions conditions, TestId testId)
        {
            var element = new NoahHitXElement(s_MeasurementConditions);
            // The manufacturer code comes from the suite configuration.
            element.Add(new NoahHitXElement("ManufacturerCode", SuiteProps.Configuration.NoahVendorId));
            element.Add(new NoahHitXElement("DevTypeCode", "1"));
            element.Add(new NoahHitXElement("SignalType", conditions.SignalType.ToXmlHit()));
            element.Add(new NoahHitXElement("SignalOutput", conditions.OutputType.ToXml()));
            if (conditions.Frequency.HasValue)
            {
                element.Add(new NoahHitXElement("SignalFrequency", conditions.Frequency));
            }
            if (conditions.Level.HasValue)
            {
                element.Add(new NoahHitXElement("SignalLevel", conditions.Level.ToFractionString(1)));
            }

            element.Add(new NoahHitXElement("BatteryPillType", conditions.HearingAidInfo?.BatteryPill?.NoahName() ?? s_Undefined));
            if (conditions.HearingAidInfo?.Voltage != null)
            {
                // Voltage is stored in volts and written multiplied by 1000 with three-digit
                // precision, so 1.4 becomes 1400 before formatting.
                element.Add(new NoahHitXElement("BatteryVoltage", TypeConverter.DoubleToString(conditions.HearingAidInfo.Voltage.Value * 1000, 3)));
            }

            element.Add(new NoahHitXElement("UseRealEarCoupler", conditions.RealEarCouplerUsed));
            element.Add(new NoahHitXElement("MeasurementIdentification", testId.ToMeasurementId()));
            return element;
        }

        /// <summary>
        /// Null Points gives null, which the caller's Add ignores. At most 169 points are written,
        /// so a curve of 200 points keeps only its first 169.
        /// </summary>
        private static NoahHitXElement GenerateXml(HitProbeCurveData hitDataCurve, TestId testId)
        {
            if (hitDataCurve.Points == null)
            {
                return null;
            }
            var testIdElement = new NoahHitXElement(testId.ToElmentName());
            testIdElement.Add(hitDataCurve.Conditions.ToXml(testId));
            for (var i = 0; i < hitDataCurve.Points.Length && i < 169; i++)
            {
                testIdElement.Add(hitDataCurve.Points[i].ToXml());
            }
            return testIdElement;
        }

        /// <summary>
        /// Frequency is written as stored; Input and Output are formatted with one decimal.
        /// </summary>
        private static NoahHitXElement ToXml(this ProbePoint probePoint)
        {
            var element = new NoahHitXElement("Point");
            element.Add(new NoahHitXElement("Frequency", probePoint.Frequency));
            element.Add(new NoahHitXElement("Input", probePoint.Input.ToFractionString(1)));
            element.Add(new NoahHitXElement("Output", probePoint.Output.ToFractionString(1)));
            return element;
        }

        /// <summary>
        /// Only output levels are written; the reader rebuilds the time axis from Resolution. Each
        /// curve holds at most 256 outputs. Only AttackPoints is tested for null before both curves
        /// are written.
        /// </summary>
        private static NoahHitXElement GenerateXml(AttackReleaseCurveData hitDataCurve, TestId testId)
        {
            if (hitDataCurve.AttackPoints == null)
            {
                return null;
            }
            var element = new NoahHitXElement(testId.ToElmentName());
            element.Add(hitDataCurve.Conditions.ToXml(testId));
            // LevelStep is written as the constant 35 with one decimal; the LevelStep value held
            // on the curve is not used.
            element.Add(new NoahHitXElement("LevelStep", TypeConverter.DoubleToString(35, 1)));

            var attack = new NoahHitXElement("AttackCurve");
            element.Add(attack);
            var curve = new NoahHitXElement("Curve");
            attack.Add(curve);
            var i = 0;
            foreach (var point in hitDataCurve.AttackPoints)
            {
                curve.Add(new NoahHitXElement("Output", point.Output.ToFractionString(1)));
                if (++i >= 256)
                {
                    break;
                }
            }
            // The casts to int truncate toward zero, so an attack time of 12.9 is written as 12.
            attack.Add(new NoahHitXElement("Result", (int)hitDataCurve.AttackTime));
            // AttackResolution, not a value from the points, supplies the spacing the reader uses
            // to rebuild the attack times.
            attack.Add(new NoahHitXElement("Resolution", (int)hitDataCurve.AttackResolution));
            attack.Add(new NoahHitXElement("PreDelay", (int)hitDataCurve.AttackStartTime));

            var release = new NoahHitXElement("ReleaseCurve");
            element.Add(release);
            curve = new NoahHitXElement("Curve");
            release.Add(curve);
            i = 0;
            foreach (var point in hitDataCurve.ReleasePoints)
            {
                curve.Add(new NoahHitXElement("Output", point.Output.ToFractionString(1)));
                if (++i >= 256)
                {
                    break;
                }
            }
            release.Add(new NoahHitXElement("Result", (int)hitDataCurve.ReleaseTime));
            release.Add(new NoahHitXElement("Resolution", (int)hitDataCurve.ReleaseResolution));
            // The release block mirrors the attack block with ReleaseTime, ReleaseResolution and
            // ReleaseStartTime.
            release.Add(new NoahHitXElement("PreDelay", (int)hitDataCurve.ReleaseStartTime));

            return element;
        }

        /// <summary>
        /// At most 61 points are written. Points use ToXmlIo, which omits frequency, matching the
        /// reader that takes frequency from data.Frequency.
        /// </summary>
        private static NoahHitXElement GenerateXml(InputOutputCurveData inputOutputDataCurve, TestId testId)
        {
            if (inputOutputDataCurve.Points == null)
            {
                return null;
            }
            var testIdElement = new NoahHitXElement(testId.ToElmentName());
            testIdElement.Add(inputOutputDataCurve.Conditions.ToXml(testId));
            for (var i = 0; i < inputOutputDataCurve.Points.Length && i < 61; i++)
            {
                testIdElement.Add(inputOutputDataCurve.Points[i].ToXmlIo());
            }
            return testIdElement;
        }

        /// <summary>
        /// Input and output levels only, each with one decimal.
        /// </summary>
        private static NoahHitXElement ToXmlIo(this ProbePoint probePoint)
        {
            var element = new NoahHitXElement("Point");
            element.Add(new NoahHitXElement("Input", probePoint.Input.ToFractionString(1)));
            element.Add(new NoahHitXElement("Output", probePoint.Output.ToFractionString(1)));
            return element;
        }

        /// <summary>
        /// At most 169 points are written with their frequencies. The EquivalentRootMeanSquare
        /// value follows the points, formatted with one decimal.
        /// </summary>
        private static NoahHitXElement GenerateXml(EquivInputNoiseCurveData equivInputNoiseDataCurve, TestId testId)
        {
            if (equivInputNoiseDataCurve.Points == null)
            {
                return null;
            }
            var testIdElement = new NoahHitXElement(testId.ToElmentName());
            testIdElement.Add(equivInputNoiseDataCurve.Conditions.ToXml(testId));
            for (var i = 0; i < equivInputNoiseDataCurve.Points.Length && i < 169; i++)
            {
                testIdElement.Add(equivInputNoiseDataCurve.Points[i].ToXml());
            }
            testIdElement.Add(new NoahHitXElement("EquivalentRootMeanSquare", equivInputNoiseDataCurve.EquivNoise.ToFractionString(1)));
            return testIdElement;
        }

        /// <summary>
        /// Writes a single Point holding the fundamental frequency, an optional input level and the
        /// three harmonic outputs. It indexes Points[0] to Points[2], so Points needs at least
        /// three entries, as the reader always creates. Thd is written as ThirdHD with two
        /// decimals.
        /// </summary>
        private static NoahHitXElement GenerateXml(HarmonicDistortionCurveData hitDataCurve, TestId testId)
        {
            if (hitDataCurve.Points == null)
            {
                return null;
            }
            var testIdElement = new NoahHitXElement(testId.ToElmentName());
            testIdElement.Add(hitDataCurve.Conditions.ToXml(testId));
            var point = new NoahHitXElement("Point");
            testIdElement.Add(point);
            point.Add(new NoahHitXElement("Frequency", hitDataCurve.Frequency));
            // The Input element is taken from the condition level and is left out when there is no
            // level.
            if (hitDataCurve.Conditions?.Level != null)
            {
                point.Add(new NoahHitXElement("Input", hitDataCurve.Conditions.Level.ToFractionString(1)));
            }
            point.Add(new NoahHitXElement("Fx1", hitDataCurve.Points[0].Output.ToFractionString(1)));
            point.Add(new NoahHitXElement("Fx2", hitDataCurve.Points[1].Output.ToFractionString(1)));
            point.Add(new NoahHitXElement("Fx3", hitDataCurve.Points[2].Output.ToFractionString(1)));
            point.Add(new NoahHitXElement("ThirdHD", hitDataCurve.Thd.ToFractionString(2)));
            return testIdElement;
        }

        /// <summary>
        /// Battery conditions are written under BatteryConditions, which is where
        /// ConvertToBatteryCurrentDataCurve reads them. The manufacturer code is a fixed literal
        /// rather than the configured vendor id. Level is written before frequency.
        /// </summary>
        public static NoahHitXElement ToXmlBc(this HitDataConditions conditions, TestId testId)
        {
            var element = new NoahHitXElement("BatteryConditions");
            element.Add(new NoahHitXElement("ManufacturerCode", "50"));
            element.Add(new NoahHitXElement("DevTypeCode", "1"));
            element.Add(new NoahHitXElement("SignalType", conditions.SignalType.ToXmlHit()));
            element.Add(new NoahHitXElement("SignalOutput", conditions.OutputType.ToXml()));
            if (conditions.Level.HasValue)
            {
                element.Add(new NoahHitXElement("SignalLevel", conditions.Level.ToFractionString(1)));
            }
            if (conditions.Frequency.HasValue)
            {
                element.Add(new NoahHitXElement("SignalFrequency", conditions.Frequency));
            }

            element.Add(new NoahHitXElement("BatteryPillType", conditions.HearingAidInfo?.BatteryPill?.NoahName() ?? s_Undefined));
            if (conditions.HearingAidInfo?.Voltage != null)
            {
                // As in ToXml, volts are multiplied by 1000, but they are formatted here through
                // ToFractionString with three digits.
                element.Add(new NoahHitXElement("BatteryVoltage", (conditions.HearingAidInfo.Voltage.Value * 1000).ToFractionString(3)));
            }

            element.Add(new NoahHitXElement("UseRealEarCoupler", conditions.RealEarCouplerUsed));
            element.Add(new NoahHitXElement("MeasurementIdentification", testId.ToMeasurementId()));
            return element;
        }

        /// <summary>
        /// At most 169 points are written. Each ProbePoint is turned back into a
        /// BatteryCurrentPoint that uses its Input as the current, reversing the mapping used when
        /// reading.
        /// </summary>
        private static NoahHitXElement GenerateXml(BatteryCurrentCurveData data, TestId testId)
        {
            if (data.Points == null)
            {
                return null;
            }
            var testIdElement = new NoahHitXElement(testId.ToElmentName());
            testIdElement.Add(data.Conditions.ToXmlBc(testId));
            for (var i = 0; i < data.Points.Length && i < 169; i++)
            {
                testIdElement.Add(new BatteryCurrentPoint(data.Points[i].Frequency, data.Points[i].Input).ToXml());
            }
            return testIdElement;
        }

        /// <summary>
        /// Current is written with two decimals and frequency as stored, under the BatteryCurve
        /// name the reader iterates over.
        /// </summary>
        private static NoahHitXElement ToXml(this BatteryCurrentPoint batteryCurrentPoint)
        {
            var element = new NoahHitXElement("BatteryCurve");
            element.Add(new NoahHitXElement("Frequency", batteryCurrentPoint.Frequency));
            element.Add(new NoahHitXElement("Current", batteryCurrentPoint.Current.ToFractionString(2)));
            return element;
        }
    }
}
