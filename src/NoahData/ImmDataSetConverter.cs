/*
 * Converts between session immittance data and an XML acoustic immittance assessment, in both
 * directions. GenerateXml walks the session's data sets ordered by test id, turns each
 * tympanometry curve and each reflex curve into the XSD types, serializes the result with
 * XmlSerializer and parses the text back into an XElement. GetDataSet deserializes an element and
 * rebuilds one TympDataSet and one ReflexDataSet, each added only when it holds items. Reflex
 * lines read back are merged by frequency, output type and signal type, and their curves are kept
 * sorted by level. All methods are static; the only shared value is the UNDEFINED sentinel.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using System.Xml.Serialization;
using Common.Data.Impedance.Reflex;
using Common.Data.Impedance.Tympanometry;
using Common.Interfaces.Data;
using Common.Interfaces.Enums;
using NoahData.XSD.Admittance;
using ReflexTest_Type = NoahData.XSD.Admittance.ReflexTest_Type;
using ItemChoiceType = NoahData.XSD.Admittance.ItemChoiceType;
using Gradient_Type = NoahData.XSD.Admittance.Gradient_Type;

namespace NoahData
{
    internal class ImmDataSetConverter
    {
        /// <summary>
        /// Sentinel read from XML. Points with this pressure are dropped, and a reflex pressure or
        /// probe frequency with this value is reset to 0. A sweep speed with this value becomes
        /// null.
        /// </summary>
        private const int UNDEFINED = -32767;

        /// <summary>
        /// Handles only Tympanometry and Reflex data sets; any other test id is passed over. Empty
        /// lists become null arrays so XmlSerializer leaves those elements out instead of writing
        /// empty ones.
        /// </summary>
        public static XElement GenerateXml(ISession session)
        {
            AcousticImmittanceAssessment immittanceAssessment = new AcousticImmittanceAssessment();
            List<TympanogramTest_Type> tympList = new List<TympanogramTest_Type>();
            List<ReflexTest_Type> reflexList = new List<ReflexTest_Type>();
            // OrderBy is stable, so several data sets with the same test id keep their session
            // order in the output arrays.
            foreach (var dataSet in session.OrderBy(n => n.TestId))
            {
                switch (dataSet.TestId)
                {
                    case TestId.Tympanometry:
                        // A data set with a Tympanometry id that is not a TympDataSet is skipped
                        // without error; the same holds for reflex below.
                        if (dataSet is TympDataSet tympDataSet)
                        {
                            foreach (var curveData in tympDataSet)
                            {
                                // GenerateTympCurve returns null when the curve has no points, and
                                // such curves are left out.
                                var t = GenerateTympCurve(curveData);
                                if (t != null)
                                    tympList.Add(t);
                            }
                        }

                        break;
                    case TestId.Reflex:
                        if (dataSet is ReflexDataSet reflexDataSet)
                        {
                            var refList = GenerateReflexData(reflexDataSet);
                            if (refList != null && refList.Count > 0)
                                reflexList.AddRange(refList);
                        }

                        break;
                }
            }

            immittanceAssessment.TympanogramTest = tympList.Count > 0 ? tympList.ToArray() : null;
            immittanceAssessment.ReflexTest = reflexList.Count > 0 ? reflexList.ToArray() : null;
            // Serialize returns empty text only for a null argument, and the assessment here is
            // always non-null.
            string xml = Serialize(immittanceAssessment);
            return XElement.Parse(xml);
        }

        /// <summary>
        /// Flattens each reflex line into one ReflexTest_Type per non-empty curve. Example: a line
        /// with curves at levels 80, 90 and 100 yields three entries that share frequency, signal
        /// type and pressure but differ in SignalLevel, status and points.
        /// </summary>
        private static List<ReflexTest_Type> GenerateReflexData(ReflexDataSet reflexDataSet)
        {
            List<ReflexTest_Type> reflexTestList = new List<ReflexTest_Type>();
            foreach (var reflexDataLine in reflexDataSet)
            {
                foreach (var curve in reflexDataLine)
                {
                    if (curve != null && curve.Any())
                    {
                        reflexTestList.Add(new ReflexTest_Type()
                        {
                            ReflexCurve = GenerateReflexCurve(curve),
                            ResultOfReflexTest = GenerateReflexTestFromStatus(curve.Status),
                            AdmittanceMeasurementCondition = GenerateAdmittanceMeasurementCondition(reflexDataLine)
                        });
                        // Last() is the entry just added. GenerateAdmittanceMeasurementCondition
                        // builds a fresh object on each call, so setting SignalLevel here changes
                        // only this entry.
                        reflexTestList.Last().AdmittanceMeasurementCondition.SignalLevel = GenerateAdmittanceSignalLevel(curve.Level);
                    }

                }
            }

            return reflexTestList;
        }

        private static SignalLevel_Type GenerateAdmittanceSignalLevel(int level)
        {
            // The int level becomes a decimal; rounding an integer to one place leaves it as is,
            // e.g. 85 stays 85. GetSignalLevel reads it back as an int.
            return new SignalLevel_Type() { Item = Math.Round(Convert.ToDecimal(level), 1) };
        }

        private static AdmittanceMeasurementCondition_Type GenerateAdmittanceMeasurementCondition(ReflexDataLine reflexDataLine)
        {
            // TestType is always Reflex, one of the two types ConvertToReflexLine accepts when
            // reading back.
            return new AdmittanceMeasurementCondition_Type()
            {
                TestType = ReflexTestType_Type.Reflex,
                Frequency = reflexDataLine.Frequency,
                SignalType = XSD.Admittance.TypeConverter.ToImpSignalType(reflexDataLine.SignalType),
                SignalOutput = XSD.Admittance.TypeConverter.ToImpOutputType(reflexDataLine.OutputType),
                Pressure = reflexDataLine.Pessure,
                ProbeFrequency = reflexDataLine.ProbeFrequency,
                CanalVolume = GetCanalVolumeFromDataLine(reflexDataLine.Volume)
            };
        }

        /// <summary>
        /// A null volume gives null, so no canal volume element is written. Otherwise the value is
        /// stored as a calculated Y in millimho, which GetValueFromAdmittanceType later returns
        /// unchanged.
        /// </summary>
        private static Admittance_Type GetCanalVolumeFromDataLine(double? volume)
        {
            if (volume == null)
                return null;
            return new Admittance_Type()
            {
                Item = new Admittance_TypeCalculated()
                {
                    AdmittanceValueCalculated = new AdmittanceValueCalculated_Type()
                    {
                        Y = (decimal)volume
                    },
                    CalculatedAdmittanceUnit = new AdmittanceUnitCalculated_Type()
                    {
                        YUnit = Unit_Type.MilliMho
                    }
                }
            };
        }

        /// <summary>
        /// Each point becomes a measured delta with DeltaG set to the impedance and DeltaB set to
        /// 0. Time is divided by 1000, e.g. 250 becomes 0.25, and GetReflexCurveDataPointsFromNDY
        /// multiplies by 1000 when reading. B0 and G0 are not assigned here.
        /// </summary>
        private static ReflexCurve_Type GenerateReflexCurve(ReflexCurveData curve)
        {
            var deltaY = new ReflexCurve_TypeDeltaY();
            var basePoints = new List<ReflexValuePointMeasured_Type>();
            foreach (var dataPoint in curve)
            {
                basePoints.Add(new ReflexValuePointMeasured_Type()
                {
                    DeltaG = (decimal)dataPoint.Impedance,
                    DeltaB = 0,
                    Time = (decimal)dataPoint.Time/1000
                });
            }
            deltaY.DeltaYPoints = basePoints.ToArray();
            deltaY.MeasuredAdmittanceUnit = new AdmittanceUnitMeasured_Type()
            {
                BUnit = Unit_Type.MilliMho,
                GUnit = Unit_Type.MilliMho
            };
            return new ReflexCurve_Type() { Item = deltaY };
        }

        private static ResultOfReflexTest_Type GenerateReflexTestFromStatus(ReflexStatus status)
        {
            // NotSet and any other status give null, so no result element is written. Detected and
            // NotDetected map to true and false under the ReflexDetected choice, which
            // GetResultOfReflexTest reverses.
            switch (status)
            {
                case ReflexStatus.NotSet:
                    return null;
                case ReflexStatus.Detected:
                    return new ResultOfReflexTest_Type() { Item = true, ItemElementName = ItemChoiceType.ReflexDetected };
                case ReflexStatus.NotDetected:
                    return new ResultOfReflexTest_Type() { Item = false, ItemElementName = ItemChoiceType.ReflexDetected };
                default:
                    return null;
            }
        }

        /// <summary>
        /// A null deserialized document gives null test arrays through the null-conditional access,
        /// and so an empty list. XmlSerializer.Deserialize throws InvalidOperationException when
        /// the content does not match the type.
        /// </summary>
        public static IEnumerable<IDataSet> GetDataSet(XElement element)
        {
            var htd = Deserialize(element);
            var dataSet = new List<IDataSet>();
            var tympDataSets = GetTympDataSets(htd?.TympanogramTest);
            if (tympDataSets != null && tympDataSets.Count > 0)
                dataSet.Add(tympDataSets);
            var reflexDataSet = GetReflexDataSets(htd?.ReflexTest);
            if (reflexDataSet != null && reflexDataSet.Count > 0)
                dataSet.Add(reflexDataSet);

            return dataSet;
        }

        /// <summary>
        /// Lines match only on frequency, output type and signal type. When a match is found, the
        /// existing line keeps its own pressure, probe frequency and volume and takes in the new
        /// curves. The whole line is then re-sorted ascending by Level. Example: existing levels 90
        /// and 100 plus a new 80 give 80, 90, 100. Duplicate levels are both kept, and the stable
        /// sort puts the existing one first.
        /// </summary>
        private static void AddReflexDataLine(ReflexDataSet reflexDataSet, ReflexDataLine reflexDataLine)
        {
            var line = reflexDataSet.FirstOrDefault(l =>
                l.Frequency == reflexDataLine.Frequency
                && l.OutputType == reflexDataLine.OutputType
                && l.SignalType == reflexDataLine.SignalType);
            if (line != null)
            {
                line.AddRange(reflexDataLine);
                // ToList materializes the sorted copy before Clear. A lazy query would otherwise
                // read from the list being emptied.
                var sortedList = line.OrderBy(d => d.Level).ToList();
                line.Clear();
                foreach (var curve in sortedList)
                    line.Add(curve);
            }
            else
            {
                reflexDataSet.Add(reflexDataLine);
            }
        }

        /// <summary>
        /// Calculated points use Y as the admittance directly. When a canal volume is given it is
        /// subtracted, e.g. Y 1.5 with volume 0.9 gives 0.6.
        /// </summary>
        private static List<TympDataPoint> BuildTympDataPointsFromCalculated(AdmittanceValuePointCalculated_Type[] calcPoints, AdmittanceUnitCalculated_Type calcUnits, double? canalVolume)
        {
            var result = new List<TympDataPoint>();
            foreach (var p in calcPoints)
            {
                var pressure = p.Pressure;
                if (pressure != UNDEFINED && p != null)
                {
                    var admittance = (double)p.Y;
                    if (canalVolume != null)
                        admittance -= (double)canalVolume;
                    result.Add(new TympDataPoint(pressure, admittance));
                }
            }
            return result;
        }

        /// <summary>
        /// Measured points use the magnitude of G and B in G's unit, e.g. G 0.6 and B 0.8 give 1.0;
        /// with a volume of 0.4 that becomes 0.6. A point is added only when CalcComplianceValue
        /// returns a value.
        /// </summary>
        private static List<TympDataPoint> BuildTympDataPointsFromMeasured(AdmittanceValuePointMeasured_Type[] measPoints, AdmittanceUnitMeasured_Type measUnits, double? canalVolume)
        {
            var result = new List<TympDataPoint>();
            foreach (var p in measPoints)
            {
                var pressure = p.Pressure;
                if (pressure != UNDEFINED && p != null)
                {
                    var admittance = CalcComplianceValue((double)p.G, (double)p.B, measUnits.GUnit);
                    if (admittance != null)
                    {
                        if (canalVolume != null)
                            admittance -= (double)canalVolume;
                        result.Add(new TympDataPoint(pressure, admittance.Value));
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// The Result written is the one set by FromTympResultType at the end, which maps BHigh and
        /// BLow to B. The measurement conditions are rebuilt at the end so that only the sweep
        /// speed carries over from the intermediate objects.
        /// </summary>
        private static TympanogramTest_Type GenerateTympCurve(TympCurveData curveData)
        {
            TympanogramTest_Type result = new TympanogramTest_Type
            {
                Result = XSD.Admittance.TypeConverter.ToImpTympResultType(curveData.TympResultType),
                MeasurementCondition =
                {
                    ProbeFrequency = GenerateProbeFrequency(curveData.ProbeFrequency)
                }
            };

            // Only SweepSpeed of this object is used; the conditions object built below copies it.
            result.MeasurementCondition = GenerateSweepSpeed(curveData.SweepSpeed);
            result.CanalVolume = GenerateCanalVolume(curveData.Volume);
            var curve = GenerateTympDataPointArray(curveData);
            // GenerateTympDataPointArray always sets a measured curve. An empty point array
            // returns null, and GenerateXml then leaves the curve out.
            if (((AdmittanceCurve_TypeMeasured)(curve.Item))?.MeasuredAdmittancePoints.Length == 0)
                return null;
            result.AdmittanceCurve = curve;
            // RecordMode Compensated tells GetTympDataPointArray not to subtract the canal volume
            // when this curve is read back. A probe frequency of 0 is written as 226.
            result.MeasurementCondition = new TympanogramMeasurementConditions_Type
            {
                SweepSpeed = result.MeasurementCondition.SweepSpeed,
                RecordMode = RecordingMode_Type.Compensated,
                ProbeFrequency = new TympanogramMeasurementConditions_TypeProbeFrequency()
                {
                    Item = (curveData.ProbeFrequency != 0 ? curveData.ProbeFrequency : 226)
                }
            };
            // Compliance is stored as B with G 0 in millimho. GetValueFromAdmittanceType reads it
            // back as sqrt(0 + B²), that is |B|.
            result.MaximumAdmittance = GenerateMaximumAdmittance(curveData.Compliance);
            result.Pressure = curveData.EarPressure;
            result.Gradient = GenerateGradient(curveData.Gradient);


            result.Result = FromTympResultType(curveData.TympResultType);
            return result;
        }

        /// <summary>
        /// Only Reflex or Undefined test types are accepted. A null test also returns null, because
        /// both null comparisons are unequal, and GetReflexDataSets skips null lines. A missing
        /// frequency or pressure becomes 0. A line is still returned when it has no usable curve,
        /// and it is then merged empty.
        /// </summary>
        private static ReflexDataLine ConvertToReflexLine(ReflexTest_Type reflexTest, ReflexDataSet reflexDataSet)
        {
            ReflexDataLine dataLine = new ReflexDataLine();
            if (reflexTest?.AdmittanceMeasurementCondition?.TestType != ReflexTestType_Type.Reflex &&
                reflexTest?.AdmittanceMeasurementCondition?.TestType != ReflexTestType_Type.Undefined)
                return null; // We don't handle those
            dataLine.Frequency = reflexTest.AdmittanceMeasurementCondition.Frequency ?? 0;
            dataLine.SignalType = XSD.Admittance.TypeConverter.ToImpSignalType(reflexTest.AdmittanceMeasurementCondition.SignalType);
            dataLine.OutputType = XSD.Admittance.TypeConverter.ToImpOutputType(reflexTest.AdmittanceMeasurementCondition.SignalOutput);
            dataLine.Pessure = reflexTest.AdmittanceMeasurementCondition.Pressure ?? 0;
            if (dataLine.Pessure == UNDEFINED)
                dataLine.Pessure = 0;
            dataLine.ProbeFrequency = reflexTest.AdmittanceMeasurementCondition.ProbeFrequency;
            if (dataLine.ProbeFrequency == UNDEFINED)
                dataLine.ProbeFrequency = 0;
            dataLine.Volume = GetCanalVolume(reflexTest.AdmittanceMeasurementCondition.CanalVolume);

            var curveData = GetReflexCurveData(reflexTest);
            if (curveData != null)
                dataLine.Add(curveData);
            return dataLine;
        }

        private static TympCurveData ConvertToTympCurve(TympanogramTest_Type tympTest, TympDataSet tympDataSet)
        {
            // ConvertToTympCurve returns null when there are no points, and GetTympDataSets adds
            // only non-null curves to the set.
            TympCurveData curveData = tympDataSet.CreateCurve();
            curveData.ProbeFrequency = GetProbeFrequency(tympTest.MeasurementCondition.ProbeFrequency);
            curveData.SweepSpeed = GetSweepSpeed(tympTest.MeasurementCondition);
            curveData.Volume = GetCanalVolume(tympTest.CanalVolume);
            // The volume is passed so that curves not recorded as compensated have it subtracted
            // from each point.
            var datapoints = GetTympDataPointArray(tympTest, curveData.Volume);
            if (datapoints == null || datapoints.Length == 0)
                return null;

            curveData.AddRange(datapoints);
            // A stored maximum admittance takes priority. Without one, CalculateCompliance derives
            // it from the points just added, so AddRange has to come first.
            if (tympTest.MaximumAdmittance != null)
                curveData.Compliance = GetValueFromAdmittanceType(tympTest.MaximumAdmittance);
            else
                curveData.CalculateCompliance();
            curveData.EarPressure = tympTest.Pressure;
            // A missing Gradient passes null for the value, which GetAdmittanceFromUnitValue turns
            // into a null gradient.
            curveData.Gradient = GetAdmittanceFromUnitValue(tympTest.Gradient?.GradientUnit, tympTest.Gradient?.GradientValue);
            curveData.TympResultType = ToTympResultType(tympTest.Result);


            return curveData;
        }

        private static AcousticImmittanceAssessment Deserialize(XElement element)
        {
            XmlSerializer serializer = new XmlSerializer(typeof(AcousticImmittanceAssessment));
            return (AcousticImmittanceAssessment)serializer.Deserialize(element.CreateReader());
        }

        #region To Values

        private static double? GetAdmittanceFromUnitValue(AdmittanceUnit_Type admittanceUnit, AdmittanceValue_Type admittanceValue)
        {
            // Dispatches on the runtime type name of the value item. A null value switches on
            // null, matches no case and returns null.
            switch (admittanceValue?.Item.GetType().Name)
            {
                case "AdmittanceValueCalculated_Type":
                    double? rValue = (double?)(admittanceValue.Item as AdmittanceValueCalculated_Type)?.Y;
                    // Calculated values have no imaginary part, so 0 is passed and the result is
                    // |Y|.
                    double? vxValue = 0d;
                    return CalcComplianceValue(rValue, vxValue, (admittanceUnit?.Item as AdmittanceUnitCalculated_Type).YUnit);
                case "AdmittanceValueMeasured_Type":
                    rValue = (double?)(admittanceValue.Item as AdmittanceValueMeasured_Type)?.G;
                    vxValue = (double?)(admittanceValue.Item as AdmittanceValueMeasured_Type)?.B;
                    // The measured G unit is used for both parts. A gradient written as B 2.5 with
                    // G 0 reads back as 2.5.
                    var unit = (admittanceUnit?.Item as AdmittanceUnitMeasured_Type).GUnit;
                    return CalcComplianceValue(rValue, vxValue, unit);
            }

            return null;
        }

        /// <summary>
        /// Stores the value as B with G 0, both in millimho. GetValueFromAdmittanceType reads it
        /// back through the measured branch as |B|.
        /// </summary>
        private static Admittance_Type GetAdmittanceTypeFromValue(double? volume)
        {
            var admittanceType = new Admittance_Type();
            var admittanceTypeMeasured = new Admittance_TypeMeasured();
            admittanceTypeMeasured.AdmittancePointMeasured.B = Convert.ToDecimal(volume);
            admittanceTypeMeasured.AdmittanceUnitMeasured.BUnit = Unit_Type.MilliMho;
            admittanceTypeMeasured.AdmittanceUnitMeasured.GUnit = Unit_Type.MilliMho;

            admittanceType.Item = admittanceTypeMeasured;
            return admittanceType;
        }
        /// <summary>
        /// A null volume gives no element. GenerateTympCurve writes it and ConvertToTympCurve reads
        /// it back through GetCanalVolume.
        /// </summary>
        private static Admittance_Type GenerateCanalVolume(double? volume)
        {
            if (volume == null)
                return null;
            return GetAdmittanceTypeFromValue(volume);
        }

        private static double? GetCanalVolume(Admittance_Type canalVolume)
        {
            // A missing canal volume stays null, so no subtraction takes place for the curve
            // points.
            if (canalVolume == null)
                return null;
            return GetValueFromAdmittanceType(canalVolume);
        }

        // Computes compliance (or admittance) from a complex value using the given unit.
        // If only rValue is provided (imaginary part null) the value is assumed real.
        private static double? CalcComplianceValue(double? rValue, double? iValue, Unit_Type unit)
        {
            if (rValue == null) return null;
            double z1 = 1.0;
            // Every listed unit leaves z1 at 1.0, so the divisor has no effect. With both parts
            // the result is the magnitude, e.g. 3 and 4 give 5, never negative. With a null
            // iValue, rValue is returned as is and keeps its sign, e.g. -0.2.
            switch (unit)
            {
                case Unit_Type.DekaPascal: z1 = 1.0; break;
                case Unit_Type.CubicCentimeter: break;
                case Unit_Type.MilliLiter: break;
                case Unit_Type.MilliMho: break;
                case Unit_Type.Degree: break;
            }

            return iValue.HasValue
                ? Math.Sqrt(Math.Pow(rValue.Value / z1, 2) + Math.Pow(iValue.Value / z1, 2))
                : rValue.Value / z1;
        }
        /// <summary>
        /// Returns null when no points are found, and ConvertToReflexLine then adds no curve.
        /// MaxImpedanceLevel is the largest impedance among the points.
        /// </summary>
        private static ReflexCurveData GetReflexCurveData(ReflexTest_Type reflexTest)
        {
            List<ReflexDataPoint> datapoints = GetReflexCurveDataPoints(reflexTest);
            if (datapoints != null && datapoints.Count > 0)
            {
                ReflexCurveData curveData = new ReflexCurveData();
                curveData.AddRange(datapoints);
                curveData.MaxImpedanceLevel = curveData.Max(n => n.Impedance);
                curveData.Level = GetSignalLevel(reflexTest?.AdmittanceMeasurementCondition?.SignalLevel);
                curveData.Status = GetResultOfReflexTest(reflexTest?.ResultOfReflexTest);
                return curveData;
            }

            return null;
        }

        /// <summary>
        /// Each point gets |Y0 + ΔY| − |Y0|, where Y0 is (G0, B0). Example: G0 0.6 and B0 0.8 give
        /// |Y0| = 1; ΔG 0.3 and ΔB 0 give sqrt(0.81 + 0.64) ≈ 1.204, so NumericDeltaY ≈ 0.204. When
        /// B0 and G0 are zero the result is just |ΔY|.
        /// </summary>
        private static ReflexValuePointCalculated_Type[] GetNumericDeltaY(decimal B0, decimal G0, ReflexValuePointMeasured_Type[] DeltaYPoints)
        {
            var result = new List<ReflexValuePointCalculated_Type>();
            foreach (var deltaYPoint in DeltaYPoints)
            {
                double deltaB = Decimal.ToDouble(deltaYPoint.DeltaB + B0);
                double deltaG = Decimal.ToDouble(deltaYPoint.DeltaG + G0);
                double b0 = Decimal.ToDouble(B0);
                double g0 = Decimal.ToDouble(G0);
                double resAdmittance = Math.Sqrt(deltaB * deltaB + deltaG * deltaG);
                double magnB0 = Math.Sqrt(b0 * b0 + g0 * g0);
                double deltaY = resAdmittance - magnB0;



                result.Add(new ReflexValuePointCalculated_Type()
                {
                    NumericDeltaY = (decimal)deltaY,
                    Time = deltaYPoint.Time
                });
            }

            return result.ToArray();
        }

        /// <summary>
        /// Returns null for 226; GenerateTympCurve then writes its own probe frequency object.
        /// </summary>
        private static TympanogramMeasurementConditions_TypeProbeFrequency GenerateProbeFrequency(int probeFrequency)
        {
            if (probeFrequency == 226)
                return null;
            return new TympanogramMeasurementConditions_TypeProbeFrequency()
            {
                Item = probeFrequency
            };
        }

        /// <summary>
        /// A missing element gives 226. Item is parsed through ToString, so any integral item
        /// works, e.g. 1000 stays 1000; text that does not parse also gives 226.
        /// </summary>
        private static int GetProbeFrequency(TympanogramMeasurementConditions_TypeProbeFrequency probeFrequency)
        {
            if (probeFrequency == null)
                return  226;
            if (Int32.TryParse(probeFrequency.Item.ToString(), out var result))
                return result;
            return 226;
        }

        /// <summary>
        /// Delta-Y curves are first turned into numeric deltas so both curve shapes go through the
        /// same builder. A null test, a missing curve or another item type gives an empty list.
        /// </summary>
        private static List<ReflexDataPoint> GetReflexCurveDataPoints(ReflexTest_Type reflexTest)
        {
            List<ReflexDataPoint> dataPoints = new List<ReflexDataPoint>();
            if (reflexTest?.ReflexCurve?.Item is ReflexCurve_TypeDeltaY deltaY)
            {
                dataPoints = GetReflexCurveDataPointsFromNDY(GetNumericDeltaY(deltaY.B0, deltaY.G0, deltaY.DeltaYPoints));
            }
            else if (reflexTest?.ReflexCurve?.Item is ReflexCurve_TypeNumericDelta numericDelta)
            {
                dataPoints = GetReflexCurveDataPointsFromNDY(numericDelta.NumericDeltaYPoints);
            }

            return dataPoints;
        }

        /// <summary>
        /// Points with a null NumericDeltaY are skipped unless the array holds only that one point,
        /// which is then kept with impedance 0. When nothing is kept, including an empty array, the
        /// result is null rather than an empty list.
        /// </summary>
        private static List<ReflexDataPoint> GetReflexCurveDataPointsFromNDY(ReflexValuePointCalculated_Type[] numericDeltaYPoints)
        {
            List<ReflexDataPoint> dataPoints = null;

            foreach (var point in numericDeltaYPoints)
            {
                if (point.NumericDeltaY != null || numericDeltaYPoints.Length == 1)
                {
                    if (dataPoints == null)
                        dataPoints = new List<ReflexDataPoint>();
                    dataPoints.Add(new ReflexDataPoint()
                    {
                        Impedance = Decimal.ToDouble(point.NumericDeltaY.GetValueOrDefault()),
                        Time = (int)(point.Time * 1000)
                    });
                }
            }

            return dataPoints;
        }


        /// <summary>
        /// A null or empty array gives null. A set is created on the first test, so it can still
        /// end up empty when every line is rejected; GetDataSet drops it in that case.
        /// </summary>
        private static ReflexDataSet GetReflexDataSets(ReflexTest_Type[] reflexTests)
        {
            ReflexDataSet result = null;
            if (reflexTests != null)
            {
                foreach (var reflexTest in reflexTests)
                {
                    if (result == null)
                        result = new ReflexDataSet();
                    var dataLine = ConvertToReflexLine(reflexTest, result);
                    if (dataLine != null)
                        AddReflexDataLine(result, dataLine);
                }
            }

            return result;
        }

        private static ReflexStatus GetResultOfReflexTest(ResultOfReflexTest_Type reflexStatus)
        {
            // Only the ReflexDetected choice is read, with Item converted by Convert.ToBoolean.
            // Any other choice or a null result gives NotSet.
            if (reflexStatus != null)
                if (reflexStatus.ItemElementName == ItemChoiceType.ReflexDetected)
                {
                    return Convert.ToBoolean(reflexStatus.Item) ? ReflexStatus.Detected : ReflexStatus.NotDetected;
                }

            return ReflexStatus.NotSet;
        }

        private static int GetSignalLevel(SignalLevel_Type signalLevel)
        {
            int result = 0;
            // Only a decimal Item is read. Convert.ToInt32 rounds half to even, so 84.5 gives 84
            // and 85.5 gives 86. Anything else gives 0.
            if (signalLevel?.Item is decimal level)
            {
                result = Convert.ToInt32(level);
            }
            return result;
        }

        private static TympanogramMeasurementConditions_Type GenerateSweepSpeed(double? sweepSpeed)
        {
            var result = new TympanogramMeasurementConditions_Type();
            // A null speed is written as 0, and a fraction is cut off by the cast, e.g. 12.7
            // becomes 12.
            if (sweepSpeed == null)
                result.SweepSpeed = 0;
            else
                result.SweepSpeed = (int)sweepSpeed;

            return result;
        }

        private static double? GetSweepSpeed(TympanogramMeasurementConditions_Type measurementCondition)
        {
            int? sweepSpeed = measurementCondition.SweepSpeed;
            // Both 0 and UNDEFINED read back as null, so a null speed written as 0 comes back as
            // null.
            if (sweepSpeed == UNDEFINED || sweepSpeed == 0) sweepSpeed = null;
            return sweepSpeed;
        }

        private static AdmittanceCurve_Type GenerateTympDataPointArray(TympCurveData curveData)
        {
            // Always builds a measured curve in millimho.
            var result = new AdmittanceCurve_Type();
            var admittanceCurve = new AdmittanceCurve_TypeMeasured();
            admittanceCurve.MeasuredAdmittanceUnit.BUnit = Unit_Type.MilliMho;
            admittanceCurve.MeasuredAdmittanceUnit.GUnit = Unit_Type.MilliMho;
            admittanceCurve.MeasuredAdmittancePoints = GenerateTympDataPoints(curveData).ToArray();
            result.Item = admittanceCurve;
            return result;
        }

        private static TympDataPoint[] GetTympDataPointArray(TympanogramTest_Type tympTest, double? canalVolume)
        {
            // A compensated recording already excludes the canal volume, so null is passed.
            // Otherwise the volume is subtracted, e.g. point 1.5 with volume 0.9 gives 0.6.
            bool recordModeCompensated = tympTest.MeasurementCondition.RecordMode == RecordingMode_Type.Compensated;

            return GetTympDataPoints(tympTest.AdmittanceCurve, recordModeCompensated ? null : canalVolume)?.ToArray();
        }

        private static List<AdmittanceValuePointMeasured_Type> GenerateTympDataPoints(TympCurveData curveData)
        {
            var result = new List<AdmittanceValuePointMeasured_Type>();

            foreach (var dataPoint in curveData)
            {
                // The impedance goes to G with B 0. Reading back through the measured branch gives
                // |G|.
                var dataP = new AdmittanceValuePointMeasured_Type();
                dataP.Pressure = dataPoint.Pressure;
                dataP.G = (decimal)dataPoint.Impedance;
                dataP.B = 0;
                result.Add(dataP);
            }

            return result;
        }

        private static List<TympDataPoint> GetTympDataPoints(AdmittanceCurve_Type admittanceCurve, double? canalVolume)
        {
            List<TympDataPoint> dataPoints = null;
            // A null curve or another item type gives null, which ConvertToTympCurve treats as
            // having no points.
            if (admittanceCurve?.Item is AdmittanceCurve_TypeCalculated calculated)
            {
                dataPoints = BuildTympDataPointsFromCalculated(calculated.CalculatedAdmittancePoints, calculated.CalculatedAdmittanceUnit, canalVolume);
            }
            else if (admittanceCurve?.Item is AdmittanceCurve_TypeMeasured measured)
            {
                dataPoints = BuildTympDataPointsFromMeasured(measured.MeasuredAdmittancePoints, measured.MeasuredAdmittanceUnit, canalVolume);
            }

            return dataPoints;
        }

        /// <summary>
        /// Same pattern as GetReflexDataSets: null or empty input gives null, and curves without
        /// points are left out.
        /// </summary>
        private static TympDataSet GetTympDataSets(TympanogramTest_Type[] tympanogramTest)
        {
            TympDataSet result = null;
            if (tympanogramTest != null)
            {
                foreach (var tympTest in tympanogramTest)
                {
                    if (result == null)
                        result = new TympDataSet();
                    TympCurveData curveData = ConvertToTympCurve(tympTest, result);
                    if (curveData != null)
                        result.Add(curveData);
                }
            }

            return result;
        }

        private static double? GetValueFromAdmittanceType(Admittance_Type admittance)
        {
            // The calculated branch passes no imaginary part, so Y comes back signed. The measured
            // branch returns the non-negative magnitude of G and B.
            if (admittance.Item is Admittance_TypeCalculated calculated)
            {
                return CalcComplianceValue((double?)calculated.AdmittanceValueCalculated?.Y, null, calculated.CalculatedAdmittanceUnit.YUnit);
            }

            if (admittance.Item is Admittance_TypeMeasured measured)
            {
                return CalcComplianceValue((double?)measured.AdmittancePointMeasured?.G, (double?)measured.AdmittancePointMeasured?.B, measured.AdmittanceUnitMeasured.GUnit);
            }

            return null;
        }

        #endregion

        #region From Values

        private static String Serialize(AcousticImmittanceAssessment value)
        {
            // Returns empty text for null. The document is written into a StringWriter and its
            // text is returned for XElement.Parse.
            if (value == null)
                return String.Empty;
            const string xmlNamespace = "http://www.himsa.com/Measurement/Admittance/501";
            XmlSerializer serializer = new XmlSerializer(typeof(AcousticImmittanceAssessment), xmlNamespace);
            using (StringWriter stringWriter = new StringWriter())
            {
                using (XmlWriter xmlWriter = XmlWriter.Create(stringWriter))
                {
                    serializer.Serialize(xmlWriter, value);
                    return stringWriter.ToString();
                }
            }
        }

        private static TympResultType ToTympResultType(TympanogramResult_Type? result)
        {
            // Null and any unlisted value give None.
            if (result == null)
                return TympResultType.None;
            switch (result.Value)
            {
                case TympanogramResult_Type.A:
                    return TympResultType.A;
                case TympanogramResult_Type.AD:
                    return TympResultType.AD;
                case TympanogramResult_Type.AS:
                    return TympResultType.AS;
                case TympanogramResult_Type.B:
                    return TympResultType.B;
                case TympanogramResult_Type.C:
                    return TympResultType.C;
                case TympanogramResult_Type.D:
                    return TympResultType.D;
                case TympanogramResult_Type.E:
                    return TympResultType.E;
            }

            return TympResultType.None;
        }

        private static TympanogramResult_Type? FromTympResultType(TympResultType resultType)
        {
            // BHigh and BLow both become B, so they read back as B. None and any other value give
            // null, and no Result is written.
            switch (resultType)
            {
                case TympResultType.A:
                    return TympanogramResult_Type.A;
                case TympResultType.AD:
                    return TympanogramResult_Type.AD;
                case TympResultType.AS:
                    return TympanogramResult_Type.AS;
                case TympResultType.B:
                case TympResultType.BHigh:
                case TympResultType.BLow:
                    return TympanogramResult_Type.B;
                case TympResultType.C:
                    return TympanogramResult_Type.C;
                case TympResultType.D:
                    return TympanogramResult_Type.D;
                case TympResultType.E:
                    return TympanogramResult_Type.E;
                default:
                    return null;
            }
        }

        private static Gradient_Type GenerateGradient(double? gradient)
        {
            // The gradient is stored as B with G 0, both units DekaPascal. It reads back as the
            // magnitude, so -1.5 comes back as 1.5.
            if (gradient == null)
                return null;
            return new Gradient_Type()
            {
                GradientValue = new AdmittanceValue_Type()
                {
                    Item = new AdmittanceValueMeasured_Type()
                    {
                        B = (decimal)gradient.Value,
                        G = 0
                    }
                },
                GradientUnit = new AdmittanceUnit_Type()
                {
                    Item = new AdmittanceUnitMeasured_Type()
                    {
                        BUnit = Unit_Type.DekaPascal,
                        GUnit = Unit_Type.DekaPascal
                    }
                }
            };
        }

        private static Admittance_Type GenerateMaximumAdmittance(double? compliance)
        {
            // A null compliance gives no element, and ConvertToTympCurve then falls back to
            // CalculateCompliance.
            if (compliance == null)
                return null;
            return new Admittance_Type()
            {
                Item = new Admittance_TypeMeasured()
                {
                    AdmittancePointMeasured = new AdmittanceValueMeasured_Type()
                    {
                        B = (decimal)compliance.Value,
                        G = 0
                    },
                    AdmittanceUnitMeasured = new AdmittanceUnitMeasured_Type()
                    {
                        BUnit = Unit_Type.MilliMho,
                        GUnit = Unit_Type.MilliMho
                    }
                }
            };
        }
        #endregion
    }
}
