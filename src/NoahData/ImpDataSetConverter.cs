/*
 * Converts impedance measurement data between in-memory session data sets and an XML element tree,
 * in both directions. On export, GenerateXml(ISession) walks the session's data sets ordered by
 * TestId and hands each tympanometry curve and each non-empty reflex curve to a per-curve builder,
 * with caps that apply across the whole session. On import, GetDataSet scans the child elements,
 * converts each TympanogramTest and ReflexTest, and collects the results into at most one
 * TympDataSet and one ReflexDataSet. Compliance values travel as integers scaled by 100 in
 * ArgumentCompliance1, with ArgumentCompliance2 beside them; the reader divides them back down by
 * a unit factor.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Common.Data.Helpers;
using Common.Data.Impedance.Reflex;
using Common.Data.Impedance.Tympanometry;
using Common.Interfaces.Data;
using Common.Interfaces.Enums;

namespace NoahData
{
    /// <summary>
    /// Stateless converter: every member is static and works only on its arguments.
    /// </summary>
    internal class ImpDataSetConverter
    {
        #region Noah -> Impedance
        public static XElement GenerateXml(ISession session)
        {
            var xImp = new NoahImpXElement("AcousticImpedanceCompleteMeasurement");

            xImp.SetAttributeValue("Version", "500");
            // These counters are shared by all data sets in the session, so the caps below limit
            // the whole export, not each data set.
            var tCounter = 0;
            var rCounter = 0;

            foreach (var dataSet in session.OrderBy(n => n.TestId))
            {
                switch (dataSet.TestId)
                {
                    case TestId.ImpedanceMeasurementTymp:
                        // Tymp

                        if (dataSet is TympDataSet tymp)
                        {
                            foreach (var tympCurve in tymp)
                            {
                                // Post-increment means counter values 0, 1 and 2 pass, so only the
                                // first three tympanometry curves are written; later ones still
                                // bump the counter but are dropped.
                                if (tCounter++ < 3)
                                {
                                    xImp.Add(GenerateXml(tympCurve));
                                }
                            }
                        }

                        break;
                    case TestId.ImpedanceMeasurementReflex:

                        if (dataSet is ReflexDataSet reflexDataSet)
                        {
                            // Reflex-Liste
                            foreach (var reflexDataLine in reflexDataSet)
                            {
                                // Reflexkurven
                                foreach (var reflexCurveData in reflexDataLine)
                                {
                                    // Empty reflex curves are skipped before the counter is
                                    // touched, so they do not use up any of the 16 slots.
                                    if (reflexCurveData.Count > 0)
                                    {
                                        // As with the tympanometry cap, only the first 16
                                        // non-empty reflex curves in session order are written.
                                        if (rCounter++ < 16)
                                        {
                                            xImp.Add(GenerateXml(reflexCurveData, reflexDataLine));
                                        }
                                    }
                                }
                            }
                        }

                        break;
                }
            }

            return xImp;
        }

        /// <summary>
        /// Builds one TympanogramTest element containing the compliance curve, the peak, the
        /// optional canal volume and gradient, the peak pressure, the result and the measurement
        /// conditions.
        /// </summary>
        private static NoahImpXElement GenerateXml(TympCurveData tympCurveData)
        {
            var xTympCurve = new NoahImpXElement("TympanogramTest");

            var xCompliance = new NoahImpXElement("ComplianceCurve");

            // Points are written from the highest pressure to the lowest.
            IEnumerable<TympDataPoint> curveData = tympCurveData.OrderByDescending(p => p.Pressure);
            if (tympCurveData.Count > 250)
            {
                // Keeps a centred window of 250 points. For example, 300 points gives Skip(25) and
                // drops 25 at each end; 301 points also gives Skip(25), so the extra point is
                // dropped from the low-pressure end.
                curveData = curveData.Skip((tympCurveData.Count - 250) / 2).Take(250);
            }

            foreach (var tympDataPoint in curveData)
            {
                var xCompliancePoint = new NoahImpXElement("CompliancePoint");
                xCompliancePoint.Add(new NoahImpXElement("Pressure", tympDataPoint.Pressure.ToFractionString(0)));
                var xPointCompliance = new NoahImpXElement("Compliance");
                // The value is scaled by 100 and truncated toward zero by the int cast, so 0.876
                // becomes 87.
                xPointCompliance.Add(new NoahImpXElement("ArgumentCompliance1", (int)(tympDataPoint.Impedance * 100)));
                xPointCompliance.Add(new NoahImpXElement("ArgumentCompliance2", 0));
                xCompliancePoint.Add(xPointCompliance);

                xCompliance.Add(xCompliancePoint);
            }

            var xCurveUnit = new NoahImpXElement("ComplianceUnit");
            xCurveUnit.Add(new NoahImpXElement("ArgumentUnit1", "MilliMho"));
            xCurveUnit.Add(new NoahImpXElement("ArgumentUnit2", "MilliMho"));
            xCompliance.Add(xCurveUnit);

            xTympCurve.Add(xCompliance);

            // The last item after an ascending sort is the point with the largest impedance. It is
            // null only when the curve has no points.
            var maxImp = tympCurveData.OrderBy(n => n.Impedance).LastOrDefault();
            if (maxImp != null)
            {
                var xMaxCompliance = new NoahImpXElement("MaximumCompliance");
                var xComplianceValue = new NoahImpXElement("ComplianceValue");
                xComplianceValue.Add(new NoahImpXElement("ArgumentCompliance1", (int)(maxImp.Impedance * 100)));
                xComplianceValue.Add(new NoahImpXElement("ArgumentCompliance2", 0));
                xMaxCompliance.Add(xComplianceValue);
                var xComplianceUnit = new NoahImpXElement("ComplianceUnit");
                xComplianceUnit.Add(new NoahImpXElement("ArgumentUnit1", "MilliMho"));
                xComplianceUnit.Add(new NoahImpXElement("ArgumentUnit2", "MilliMho"));
                xMaxCompliance.Add(xComplianceUnit);

                xTympCurve.Add(xMaxCompliance);
            }

            // CanalVolume is written only when a volume is present, and it uses the same ×100
            // integer encoding as the curve points.
            if (tympCurveData.Volume != null)
            {
                // Volumen
                var xVolume = new NoahImpXElement("CanalVolume");

                var xComplianceValue = new NoahImpXElement("ComplianceValue");
                xComplianceValue.Add(new NoahImpXElement("ArgumentCompliance1", (int)(tympCurveData.Volume * 100)));
                xComplianceValue.Add(new NoahImpXElement("ArgumentCompliance2", 0));
                xVolume.Add(xComplianceValue);

                var xComplianceUnit = new NoahImpXElement("ComplianceUnit");
                xComplianceUnit.Add(new NoahImpXElement("ArgumentUnit1", "MilliMho"));
                xComplianceUnit.Add(new NoahImpXElement("ArgumentUnit2", "MilliMho"));

                xVolume.Add(xComplianceUnit);

                xTympCurve.Add(xVolume);
            }

            // Gradient is omitted when it is null or zero. Unlike the compliance values it is not
            // scaled by 100, only truncated, and it is labelled DekaPascal, which the reader maps
            // to a unit factor of 1.
            if (tympCurveData.Gradient != null && tympCurveData.Gradient != 0)
            {
                var xGradient = new NoahImpXElement("Gradient");
                var xGradientValue = new NoahImpXElement("GradientValue");
                xGradientValue.Add(new NoahImpXElement("ArgumentCompliance1", (int)tympCurveData.Gradient));
                xGradientValue.Add(new NoahImpXElement("ArgumentCompliance2", 0));
                xGradient.Add(xGradientValue);

                xGradient.Add(new NoahImpXElement("GradientUnit", "DekaPascal"));
                xTympCurve.Add(xGradient);
            }

            // The test-level Pressure element carries the pressure at the peak point found above.
            if (maxImp != null)
            {
                xTympCurve.Add(new NoahImpXElement("Pressure", maxImp.Pressure.ToFractionString(0)));
            }

            if (tympCurveData.TympResultType != TympResultType.NotTested)
            {
                xTympCurve.Add(new NoahImpXElement("Result", TypeConverter.ToXml(tympCurveData.TympResultType)));
            }

            var measurementCondition = new NoahImpXElement("MeasurementCondition");
            // A missing or zero sweep speed is written as -32767; ConvertToTympCurve turns both
            // -32767 and 0 back into null.
            measurementCondition.Add(new NoahImpXElement("SweepSpeed", tympCurveData.SweepSpeed == null || tympCurveData.SweepSpeed == 0 ? -32767 : (int)tympCurveData.SweepSpeed.Value));
            measurementCondition.Add(new NoahImpXElement("RecordMode", "Compensated"));
            // A probe frequency of 0 is written as 226.
            measurementCondition.Add(new NoahImpXElement("ProbeFrequency", tympCurveData.ProbeFrequency != 0 ? tympCurveData.ProbeFrequency : 226));
            xTympCurve.Add(measurementCondition);

            return xTympCurve;
        }

        /// <summary>
        /// Builds one ReflexTest element for a single curve, taking signal, frequency, pressure,
        /// probe frequency and volume from the line that owns the curve.
        /// </summary>
        private static object GenerateXml(ReflexCurveData curveData, ReflexDataLine reflexDataLine)
        {
            var xReflex = new NoahImpXElement("ReflexTest");

            var xCompliance = new NoahImpXElement("ReflexCurve");

            var cnt = 0;
            foreach (var reflexDataPoint in curveData)
            {
                // Because cnt is incremented after the comparison, values 0 to 127 pass, so at
                // most 128 points are written.
                if (cnt++ >= 128)
                {
                    break;
                }

                var xCompliancePoint = new NoahImpXElement("ReflexPoint");
                // Time is divided by 1000 and written with three decimals; the reader multiplies
                // by 1000 again, so 250 becomes 0.25 and then 250.
                xCompliancePoint.Add(new NoahImpXElement("Time", (reflexDataPoint.Time / 1000.0).ToFractionString(3)));

                var xComplianceValue = new NoahImpXElement("Compliance");
                xComplianceValue.Add(new NoahImpXElement("ArgumentCompliance1", (int)(reflexDataPoint.Impedance * 100)));
                xComplianceValue.Add(new NoahImpXElement("ArgumentCompliance2", 0));
                xCompliancePoint.Add(xComplianceValue);

                xCompliance.Add(xCompliancePoint);
            }

            var xComplianceUnit = new NoahImpXElement("ComplianceUnit");
            xComplianceUnit.Add(new NoahImpXElement("ArgumentUnit1", "MilliMho"));
            xComplianceUnit.Add(new NoahImpXElement("ArgumentUnit2", "MilliMho"));

            xCompliance.Add(xComplianceUnit);

            xReflex.Add(xCompliance);
            // Written as 1 when the status counts as found and 0 otherwise; the reader treats only
            // an exact 1 as Found.
            xReflex.Add(new NoahImpXElement("ResultOfReflexTest", (curveData.Status.IsFound() ? 1 : 0)));

            var xMeasurementCondition = new NoahImpXElement("ImpedanceMeasurementCondition");

            xMeasurementCondition.Add(new NoahImpXElement("SignalLevel", curveData.Level.ToFractionString(1)));
            xMeasurementCondition.Add(new NoahImpXElement("SignalType", TypeConverter.ToXml(reflexDataLine.SignalType)));
            xMeasurementCondition.Add(new NoahImpXElement("SignalOutput", TypeConverter.ToXml(reflexDataLine.OutputType)));
            xMeasurementCondition.Add(new NoahImpXElement("Frequency", reflexDataLine.Frequency));
            xMeasurementCondition.Add(new NoahImpXElement("Pressure", reflexDataLine.Pessure));
            xMeasurementCondition.Add(new NoahImpXElement("ProbeFrequency", reflexDataLine.ProbeFrequency != 0 ? reflexDataLine.ProbeFrequency : 226));
            xMeasurementCondition.Add(new NoahImpXElement("TestType", "Reflex"));

            // Volumen
            var xVolume = new NoahImpXElement("CanalVolume");

            // The CanalVolume element and its unit are always written. Only ComplianceValue is
            // left out when there is no volume, which makes ConvertToCanalVolume return null on
            // import.
            if (reflexDataLine.Volume != null)
            {
                var xComplianceValue = new NoahImpXElement("ComplianceValue");
                xComplianceValue.Add(new NoahImpXElement("ArgumentCompliance1", (int)(reflexDataLine.Volume * 100)));
                xComplianceValue.Add(new NoahImpXElement("ArgumentCompliance2", 0));
                xVolume.Add(xComplianceValue);
            }

            xComplianceUnit = new NoahImpXElement("ComplianceUnit");
            xComplianceUnit.Add(new NoahImpXElement("ArgumentUnit1", "MilliMho"));
            xComplianceUnit.Add(new NoahImpXElement("ArgumentUnit2", "MilliMho"));

            xVolume.Add(xComplianceUnit);

            xMeasurementCondition.Add(xVolume);
            // Volumen Ende
            xReflex.Add(xMeasurementCondition);

            return xReflex;
        }
        #endregion

        #region Impedance -> Noah

        /// <summary>
        /// Reads every direct child element and returns at most one tympanometry data set and at
        /// most one reflex data set, in the order they are first needed.
        /// </summary>
        public static IEnumerable<IDataSet> GetDataSet(XElement element)
        {
            var dataSets = new List<IDataSet>();

            // Each of these is created lazily the first time its element kind appears, and is
            // added to the result list at that moment.
            TympDataSet tympDataSet = null;
            ReflexDataSet reflexDataSet = null;

            // Text, comment and other non-element nodes are ignored.
            foreach (var xNode in element.Nodes())
            {
                if (xNode is XElement xElement)
                {
                    switch (xElement.Name.LocalName)
                    {
                        case "TympanogramTest":
                            // Tymp
                            if (tympDataSet == null)
                            {
                                // The tympanometry set is created before conversion because
                                // ConvertToTympCurve needs it for CreateCurve. As a result, an
                                // empty TympDataSet is still returned when every TympanogramTest
                                // converts to null.
                                tympDataSet = new TympDataSet();
                                dataSets.Add(tympDataSet);
                            }

                            var tympCurve = ConvertToTympCurve(xElement, tympDataSet);
                            if (tympCurve != null)
                            {
                                tympDataSet.Add(tympCurve);
                            }

                            break;
                        case "ReflexTest":
                            var reflexDataLine = ConvertToReflexLine(xElement);
                            // Here the reflex set is created only after a line has converted, so
                            // unsupported reflex tests alone produce no ReflexDataSet.
                            if (reflexDataLine != null)
                            {
                                // Reflexe
                                if (reflexDataSet == null)
                                {
                                    reflexDataSet = new ReflexDataSet();
                                    dataSets.Add(reflexDataSet);
                                }

                                AddReflexDataLine(reflexDataSet, reflexDataLine);
                            }
                            break;
                    }
                }
            }

            return dataSets;
        }

        /// <summary>
        /// Merges a freshly read line, which holds a single curve, into an existing line with the
        /// same frequency, output type and signal type; if no such line exists, the new line is
        /// appended as is.
        /// </summary>
        private static void AddReflexDataLine(ReflexDataSet reflexDataSet, ReflexDataLine reflexDataLine)
        {
            // Wenn es bereits eine passende dataline gibt füge die Kurven hinzu
            var line = reflexDataSet.FirstOrDefault(l => l.Frequency == reflexDataLine.Frequency && l.OutputType == reflexDataLine.OutputType && l.SignalType == reflexDataLine.SignalType);
            if (line != null)
            {
                line.AddRange(reflexDataLine);

                // After merging, the curves are re-sorted by Level and written back into the same
                // line object. For example, levels 90 and 100 plus an incoming 95 become 90, 95,
                // 100. OrderBy is stable, so equal levels keep the existing curve before the
                // incoming one.
                var refItems = line.OrderBy(d => d.Level).ToList();
                line.Clear();
                foreach (var refItem in refItems)
                {
                    line.Add(refItem);
                }
            }
            else
            {
                reflexDataSet.Add(reflexDataLine);
            }
        }

        /// <summary>
        /// Returns a line holding exactly one curve, or null when the test is not a plain reflex
        /// test.
        /// </summary>
        private static ReflexDataLine ConvertToReflexLine(XElement xElement)
        {
            var result = new ReflexDataLine();
            var xMeasurementCondition = xElement.NoahImpElement("ImpedanceMeasurementCondition");
            var testType = xMeasurementCondition?.NoahImpElement("TestType")?.Value; // "Reflex" normal, "Decay" akustisches Reflexabklingverhalten, "Latency" akustische Reflexlatenzzeit
            // A missing MeasurementCondition also yields a null testType, so every later use of
            // xMeasurementCondition below runs only when it exists.
            if (testType is null or "Decay" or "Latency")
            {
                return null;
            }

            // Fallbacks are -1 for frequency, 0 for pressure and 226 for probe frequency when the
            // element is absent.
            result.Frequency = xMeasurementCondition.NoahImpElement("Frequency").Convert(-1);
            result.SignalType = xMeasurementCondition.NoahImpElement("SignalType").ToImpSignalType();
            result.OutputType = xMeasurementCondition.NoahImpElement("SignalOutput").ToImpOutputType();
            result.Pessure = xMeasurementCondition.NoahImpElement("Pressure").Convert(0);
            result.ProbeFrequency = xMeasurementCondition.NoahImpElement("ProbeFrequency").Convert(226);

            result.Volume = ConvertToCanalVolume(xMeasurementCondition, result.ProbeFrequency);

            var xReflexCurve = xElement.NoahImpElement("ReflexCurve");
            // xUnit is already the ArgumentUnit1 element. ConvertCompliance accepts this form and
            // uses it directly because it finds no ArgumentUnit1 child.
            var xUnit = xReflexCurve.NoahImpElement("ComplianceUnit")?.NoahImpElement("ArgumentUnit1");

            var reflexCurveData = new ReflexCurveData();
            result.Add(reflexCurveData);

            foreach (var refPoint in xReflexCurve.NoahImpElements("ReflexPoint"))
            {
                var xCompliance = refPoint.NoahImpElement("Compliance");
                // The result is null only when the point has no Compliance element; such points
                // are skipped.
                double? compliance = ConvertCompliance(xCompliance, xUnit);
                if (compliance != null)
                {
                    // Time is read in seconds and stored as integer milliseconds, truncated:
                    // 0.2505 becomes 250.
                    reflexCurveData.Add(new ReflexDataPoint { Time = (int)(TypeConverter.Convert<double>(refPoint.NoahImpElement("Time"), 0) * 1000), Impedance = compliance.Value });
                }
            }

            // DefaultIfEmpty makes the maximum 0 when no point was read.
            reflexCurveData.MaxImpedanceLevel = reflexCurveData.Select(n => n.Impedance).DefaultIfEmpty().Max();

            reflexCurveData.Level = xMeasurementCondition.NoahImpElement("SignalLevel").Convert(0);
            reflexCurveData.Status =
                xElement.NoahImpElement("ResultOfReflexTest").Convert(0) == 1
                    ? ReflexStatus.Found
                    : ReflexStatus.NotFound;

            return result;
        }

        /// <summary>
        /// Reads the raw argument pair and divides it by 100 without looking at any unit. When the
        /// element is missing, both outputs are null and the method returns false.
        /// </summary>
        private static bool ReadCompliance(XElement xCompliance, out double? real, out double? img)
        {
            real = img = null;

            if (xCompliance == null)
            {
                return false;
            }

            real = TypeConverter.Convert<double>(xCompliance.NoahImpElement("ArgumentCompliance1"), 0);
            img = TypeConverter.Convert<double>(xCompliance.NoahImpElement("ArgumentCompliance2"), 0);

            // Als MilliMho / 100
            real = real / 100.0;
            img = img / 100.0;

            return true;
        }

        /// <summary>
        /// Returns the modulus of the two compliance arguments after dividing each by a unit
        /// factor, or null when the value element is missing.
        /// </summary>
        private static double? ConvertCompliance(XElement xCompliance, XElement xComplianceUnit)
        {
            if (xCompliance == null)
            {
                return null;
            }

            double unitFactor = 100.0; // (100) use MilliMho as default

            // The unit argument may be either a ComplianceUnit element or its ArgumentUnit1 child;
            // when a child exists, the method descends to it.
            var unitElement = xComplianceUnit?.NoahImpElement("ArgumentUnit1");
            if (unitElement != null)
            {
                xComplianceUnit = unitElement;
            }

            var realComp = TypeConverter.Convert<double>(xCompliance.NoahImpElement("ArgumentCompliance1"), 0);
            var imgComp = TypeConverter.Convert<double>(xCompliance.NoahImpElement("ArgumentCompliance2"), 0);

            if (xComplianceUnit != null)
            {
                switch (xComplianceUnit.Value)
                {
                    case "MilliMho":
                    case "MilliLiter":
                    case "CubicCentimetrer":
                    case "CubicCentimeter":
                        // MilliMho, volume units, an unknown unit or a missing unit all use the
                        // default factor of 100; only DekaPascal uses 1.
                        unitFactor = 100.0; break;
                    case "DekaPascal":
                        unitFactor = 1; break;
                    default:
                        break;
                }
            }

            // For example, arguments 30 and 40 in MilliMho give 0.3 and 0.4, so the result is 0.5.
            // As a square root of a sum of squares, the result is never negative.
            return Math.Sqrt(Math.Pow(realComp / unitFactor, 2) + Math.Pow(imgComp / unitFactor, 2));
        }

        /// <summary>
        /// Looks for CanalVolume/ComplianceValue under the given element and returns null when it
        /// is missing, which happens when the exporter had no volume.
        /// </summary>
        private static double? ConvertToCanalVolume(XElement xElement, int probeFrequency = 226)
        {
            var xCanalVolume = xElement.NoahImpElement("CanalVolume");
            var xCompliance = xCanalVolume?.NoahImpElement("ComplianceValue");
            if (xCompliance == null)
            {
                return null;
            }

            var xUnit = xCanalVolume.NoahImpElement("ComplianceUnit")?.NoahImpElement("ArgumentUnit1");
            return ConvertCompliance(xCompliance, xUnit);
        }

        /// <summary>
        /// Builds one tympanometry curve from a TympanogramTest element and returns null when no
        /// usable point remains.
        /// </summary>
        private static TympCurveData ConvertToTympCurve(XElement xElement, TympDataSet tympDataSet)
        {
            var tympCurveData = tympDataSet.CreateCurve();

            var xMeasurementCondition = xElement.NoahImpElement("MeasurementCondition");

            // Unlike the reflex reader, a missing probe frequency falls back to 0 here, not 226.
            tympCurveData.ProbeFrequency = xMeasurementCondition.NoahImpElement("ProbeFrequency").Convert(0);
            // Anything other than the exact text "NonCompensated", including a missing RecordMode,
            // counts as compensated.
            var compensated = xMeasurementCondition.NoahImpElement("RecordMode")?.Value != "NonCompensated";

            var volume = ConvertToCanalVolume(xElement, tympCurveData.ProbeFrequency);
            tympCurveData.Volume = volume;

            tympCurveData.SweepSpeed = TypeConverter.Convert<int?>(xMeasurementCondition.NoahImpElement("SweepSpeed"), null);
            // -32767 and 0 both mean no sweep speed, matching what the exporter writes.
            if (tympCurveData.SweepSpeed == -32767 || tympCurveData.SweepSpeed == 0)
            {
                tympCurveData.SweepSpeed = null;
            }

            var xUnit = xElement.NoahImpElement("ComplianceCurve").NoahImpElement("ComplianceUnit")?.NoahImpElement("ArgumentUnit1");

            var compliancepoints = xElement.NoahImpElement("ComplianceCurve").NoahImpElements("CompliancePoint");
            foreach (var cp in compliancepoints)
            {
                var pressure = TypeConverter.Convert<int>(cp.NoahImpElement("Pressure"), 0);
                // A pressure of -32767, or a Pressure element whose value converts to it, marks a
                // point to skip.
                if (pressure == -32767)
                {
                    continue;
                }

                var xCompliance = cp.NoahImpElement("Compliance");
                // Tympanometry points go through ReadCompliance and are always divided by 100; the
                // curve's xUnit is not applied to them.
                ReadCompliance(xCompliance, out var real, out var img);
                if (real == null)
                {
                    continue;
                }

                tympCurveData.Add(new TympDataPoint(pressure, (double)real, img ?? 0));
            }

            // If any point reports a nonzero Phase, the Impedance of every point is reset from
            // CalcModulus, not just the points with a phase.
            var hasImgImp = tympCurveData.Any(p => p.Phase != 0);
            foreach (var dp in tympCurveData)
            {
                if (hasImgImp)
                {
                    dp.Impedance = dp.CalcModulus();
                }

                // For non-compensated recordings, the canal volume is subtracted from each point.
                // For example, 1.8 with a volume of 1.2 gives 0.6.
                if (!compensated)
                {
                    if (volume != null)
                    {
                        dp.Impedance -= (double)volume;
                    }
                }
            }

            // The emptiness check comes after point processing; a null return makes GetDataSet
            // skip the curve.
            if (tympCurveData.Count == 0)
            {
                return null;
            }

            var xMaxValue = xElement.NoahImpElement("MaximumCompliance");
            // Here the unit argument is the ComplianceUnit element itself, which ConvertCompliance
            // resolves to its ArgumentUnit1 child. When there is no stored peak, the compliance is
            // computed from the points instead.
            double? maxImp = ConvertCompliance(xMaxValue?.NoahImpElement("ComplianceValue"), xMaxValue?.NoahImpElement("ComplianceUnit"));
            if (maxImp != null)
            {
                tympCurveData.Compliance = (double)maxImp;
            }
            else
            {
                tympCurveData.CalculateCompliance();
            }

            tympCurveData.TympResultType = xElement.NoahImpElement("Result").ToImpTympResultType();

            var xPressure = xElement.NoahImpElement("Pressure");
            // EarPressure is assigned only when the element exists; otherwise it keeps the value
            // CreateCurve gave it.
            if (xPressure != null)
            {
                tympCurveData.EarPressure = TypeConverter.Convert<int?>(xPressure, null);
            }

            var xGradient = xElement.NoahImpElement("Gradient");
            // With the DekaPascal unit the factor is 1, so an exported gradient of 12 reads back
            // as 12; a missing gradient becomes 0.
            tympCurveData.Gradient = ConvertCompliance(xGradient?.NoahImpElement("GradientValue"), xGradient?.NoahImpElement("GradientUnit")) ?? 0;

            return tympCurveData;
        }

        #endregion
    }
}
