/*
 * Converts real-ear measurement data between NOAH XML and in-memory data sets, in both directions.
 * On import, GetDataSet finds the RealEarData element and GetRemDataSet sends each child, by local
 * name, to a helper that parses conditions and points. The helper then appends the curve to the
 * single data set for that test id, creating the data set on first use. On export,
 * GenerateXml(ISession) builds the root and RealEarData elements and calls GenerateCurveXml once
 * per test, with a per-test curve cap, writing the newest curves first. Before writing, points are
 * resampled through one shared static OctaveRecalculations instance.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Common.Data.Rem.Common;
using Common.Data.Rem.OcclusionEffect;
using Common.Data.Rem.Recd;
using Common.Data.Rem.ReXr;
using Common.Interfaces.Core.Common;
using Common.Interfaces.Data;
using Common.Interfaces.Enums;
using Common.SuiteTools;

namespace NoahData
{
    /// <summary>
    /// Конвертер NOAH данных в структуру данных РЭМ
    /// </summary>
    internal static class RemDataSetConverter
    {
        /// <summary>
        /// Условия измерения
        /// </summary>
        private const String s_MeasurementConditions = "MeasurementConditions";

        /// <summary>
        /// Средство вычисления октав
        /// </summary>
        private static readonly OctaveRecalculations s_octaveRecalculator = new OctaveRecalculations();

        /// <summary>
        /// Получить набор данных
        /// </summary>
        /// <param name="xElement">XElement</param>
        /// <returns>Набор данных</returns>
        public static IEnumerable<IDataSet> GetDataSet(XElement xElement)
        {
            // Only the first RealEarData child is converted and later ones are ignored; when none
            // exists the method returns null, not an empty sequence, so callers must check for
            // null.
            foreach (var xNode in xElement.Nodes())
            {
                var xLocal = xNode as XElement;
                // Non-element nodes such as text or comments give a null xLocal, and the
                // null-conditional comparison then fails the match, so they are skipped.
                if(xLocal?.Name.LocalName != "RealEarData")
                    continue;
                return GetRemDataSet(xLocal);
            }
            return null;
        }

        /// <summary>
        /// Создате набор данных РЭМ
        /// </summary>
        /// <param name="xElement">XML</param>
        /// <returns>Набор данных</returns>
        public static IEnumerable<IDataSet> GetRemDataSet(XElement xElement)
        {
            // The list is shared with every helper below; each helper looks up an existing entry
            // by TestId, so repeated elements of one kind merge into one data set in document
            // order.
            List<IDataSet> dataSets = new List<IDataSet>();
            foreach (var xNode in xElement.Nodes())
            {
                var xLocal = xNode as XElement;
                if (xLocal == null) continue;
                // Element names not listed here fall through the switch and are ignored.
                switch (xLocal.Name.LocalName)
                {
                    case "RealEarUnaidedResponse":
                        GetReXrDataSet(xLocal, dataSets, TestId.Reur);
                        continue;
                    case "RealEarAidedResponse":
                        GetReXrDataSet(xLocal, dataSets, TestId.Reag);
                        continue;
                    case "RealEarOccludedResponse":
                        GetReXrDataSet(xLocal, dataSets, TestId.Reor);
                        continue;
                    case "OcclusionMeasurement":
                        GetOcclusionDataSet(xLocal, dataSets);
                        continue;
                    // Insertion responses go through an extra identification check before being
                    // stored as REIG.
                    case "RealEarInsertionResponse":
                        GetReigDataSet(xLocal, dataSets);
                        continue;
                    case "RealEarCoupler":
                        GetRecdDataSet(xLocal, dataSets);
                        continue;
                }
            }
            return dataSets;
        }

        /// <summary>
        /// Проверить и дополнить ReXr
        /// </summary>
        /// <param name="xNode">Узел для обработки</param>
        /// <param name="dataSets">Набор данных</param>
        /// <param name="testId">Идентификатор теста</param>
        private static void GetReXrDataSet(XElement xNode, List<IDataSet> dataSets, TestId testId)
        {
            // A curve with no usable points is dropped before any data set is created, so no empty
            // data set appears in the result.
            RemCurveData curveData = ConvertToReXrCurveData(xNode);
            if (curveData?.Points == null || curveData.Points.Length == 0) return;

            // Within this list, entries with these test ids are only ever added here as
            // ReXrDataSet, so the cast holds.
            var reXr = (ReXrDataSet) dataSets.FirstOrDefault(d => d.TestId == testId);
            if (reXr == null)
            {
                reXr = new ReXrDataSet(testId);
                dataSets.Add(reXr);
            }

            var lastItem = reXr.LastOrDefault();
            if (lastItem != null)
            {
                // Each appended curve is timestamped at the previous curve's time plus
                // LinkedDataTimeDifference seconds. For example, with a last curve at T and a
                // difference d, the next curves get T+d and T+2d. Export sorts by CreateTime
                // descending, so the last curve in the document counts as the newest.
                curveData.CreateTime = lastItem.CreateTime.AddSeconds(BaseRemCurveData.LinkedDataTimeDifference);
            }
            reXr.Add(curveData);
        }

        /// <summary>
        /// Проверить и дополнить REIG
        /// </summary>
        /// <param name="xNode">Узел для обработки</param>
        /// <param name="dataSets">Набор данных</param>
        private static void GetReigDataSet(XElement xNode, List<IDataSet> dataSets)
        {
            var reigCondition = xNode.NoahRemElement(s_MeasurementConditions);
            // A missing conditions or identification element yields null through the
            // null-conditional chain.
            var conditionId = reigCondition?.NoahRemElement("MeasurementIdentification")?.Value;
            // ReXr по IdCode входит в REUR/REAG/REOR, поэтому проверим REIG
            if (!Equals(conditionId, TypeConverter.ToMeasurementId(TestId.Reig)))
            {
                return;
            }
            GetReXrDataSet(xNode, dataSets, TestId.Reig);
        }

        /// <summary>
        /// Проверить и дополнить Occlusion
        /// </summary>
        /// <param name="xNode">Узел для обработки</param>
        /// <param name="dataSets">Набор данных</param>
        private static void GetOcclusionDataSet(XElement xNode, List<IDataSet> dataSets)
        {
            OcclusionCurveData curveData = ConvertToOcclusionCurveData(xNode);
            // Curves flagged IsEmpty are dropped before any occlusion data set is created.
            if (curveData.IsEmpty) return;

            var reOe = (OcclusionDataSet) dataSets.FirstOrDefault(d => d.TestId == TestId.Reoe);
            if (reOe == null)
            {
                reOe = new OcclusionDataSet();
                dataSets.Add(reOe);
            }

            var lastItem = reOe.LastOrDefault();
            if (lastItem != null)
            {
                // Same time spacing as the other curve types, so export ordering follows document
                // order.
                curveData.CreateTime = lastItem.CreateTime.AddSeconds(BaseRemCurveData.LinkedDataTimeDifference);
            }
            reOe.Add(curveData);
        }

        /// <summary>
        /// Проверить и дополнить ReCd
        /// </summary>
        /// <param name="xNode">Узел для обработки</param>
        /// <param name="dataSets">Набор данных</param>
        private static void GetRecdDataSet(XElement xNode, List<IDataSet> dataSets)
        {
            RecdCurveData curveData = ConvertToRecdCurveData(xNode);
            if (curveData.IsEmpty) return;

            var reCd = (RecdDataSet) dataSets.FirstOrDefault(d => d.TestId == TestId.Recd);
            if (reCd == null)
            {
                reCd = new RecdDataSet();
                dataSets.Add(reCd);
            }

            var lastItem = reCd.LastOrDefault();
            if (lastItem != null)
            {
                // Same time spacing as for the other curve types, which lets export pick the last
                // RECD in the document as the newest.
                curveData.CreateTime = lastItem.CreateTime.AddSeconds(BaseRemCurveData.LinkedDataTimeDifference);
            }
            reCd.Add(curveData);
        }

        private static RemCurveData ConvertToReXrCurveData(XElement xNode)
        {
            if (xNode == null) return null;
            RemCurveData remCurveData = new RemCurveData();

            // A missing conditions element still yields a default conditions object, because
            // ConvertToCurveConditions never returns null.
            remCurveData.Conditions = ConvertToCurveConditions(xNode.NoahRemElement(s_MeasurementConditions));

            remCurveData.Points = ConvertToProbePoints(xNode);

            return remCurveData;
        }

        private static OcclusionCurveData ConvertToOcclusionCurveData(XElement xNode)
        {
            if (xNode == null) return null;
            OcclusionCurveData oeCurveData = new OcclusionCurveData();

            oeCurveData.Conditions = ConvertToCurveConditions(xNode.NoahRemElement(s_MeasurementConditions));

            // Both point series are read from the same element under different child names; their
            // lengths are not compared here, only at export.
            oeCurveData.ReurPoints = ConvertToProbePoints(xNode, "REUR");
            oeCurveData.ReorPoints = ConvertToProbePoints(xNode, "REOR");

            return oeCurveData;
        }

        private static RecdCurveData ConvertToRecdCurveData(XElement xNode)
        {
            if (xNode == null) return null;
            RecdCurveData recdCurveData = new RecdCurveData();

            recdCurveData.Conditions = ConvertToCurveConditions(xNode.NoahRemElement(s_MeasurementConditions));

            recdCurveData.SetRecdPoints(ConvertToProbePoints(xNode, "RECD"));

            return recdCurveData;
        }

        private static ProbePoint[] ConvertToProbePoints(XElement xNode, string pointName = null)
        {
            List<ProbePoint> probePoints = new List<ProbePoint>();
            // A null pointName falls back to the generic "Point" child name used by the ReXr
            // curves.
            foreach (var xRemPoint in xNode.NoahRemElements(pointName ?? "Point"))
            {
                ProbePoint probePoint = new ProbePoint();
                // The second argument selects the result type: int for frequency, double for the
                // levels.
                probePoint.Frequency = TypeConverter.Convert(xRemPoint.NoahRemElement("Frequency"), 0);
                probePoint.Input = TypeConverter.Convert(xRemPoint.NoahRemElement("Input"), 0.0);
                probePoint.Output = TypeConverter.Convert(xRemPoint.NoahRemElement("Output"), 0.0);

                // Points whose frequency is not positive are discarded, while zero input or output
                // values are kept.
                if (probePoint.Frequency > 0)
                {
                    probePoints.Add(probePoint);
                }
            }

            return probePoints.ToArray();
        }

        private static RemCurveConditions ConvertToCurveConditions(XElement noahElement)
        {
            // Returning an empty object rather than null lets ToXml later read the conditions
            // without a null check.
            if (noahElement == null) return new RemCurveConditions();
            // SignalLevel is rounded to one decimal with midpoints away from zero, so 65.25
            // becomes 65.3 and -65.25 becomes -65.3.
            return new RemCurveConditions
            {
                SignalType = TypeConverter.ToSignalRem(noahElement.NoahRemElement("SignalType")),
                OutputType = TypeConverter.ToOutputRem(noahElement.NoahRemElement("SignalOutput")),
                SignalLevel = Math.Round(TypeConverter.Convert(noahElement.NoahRemElement("SignalLevel"), 0.0), 1,
                    MidpointRounding.AwayFromZero),
                SignalFrequency = TypeConverter.Convert(noahElement.NoahRemElement("SignalFrequency"), 0),
            };
        }

        /// <summary>
        /// Создать XML с данными кривых
        /// </summary>
        /// <param name="rootXml">Корневой элемент XML</param>
        /// <param name="session">Сеанс</param>
        /// <param name="testId">Идентификатор теста</param>
        /// <param name="curveLimit">Лимит кол-ва кривых</param>
        /// <returns>Результат выполнения</returns>
        private static bool GenerateCurveXml(NoahRemXElement rootXml, ISession session, TestId testId, int curveLimit)
        {
            var curves = session.Where(n => n.TestId == testId);
            if (curves == null) return false;
            // Becomes true once at least one curve element has been added to rootXml.
            bool result = false;
            // The session may hold several data sets with the same test id, and count restarts for
            // each one, so the limit applies per data set. For example, two REAG data sets of
            // seven curves each with a limit of 5 produce 10 elements.
            foreach (var curveData in curves) // Проход по кривым
            {
                switch (testId)
                {
                    case TestId.Reur:
                    case TestId.Reig:
                    case TestId.Reag:
                    case TestId.Reor:
                    case TestId.Reoc:
                        var reXr = curveData as ReXrDataSet;
                        if (reXr != null)
                        {
                            int count = 0;
                            // Newest curves are written first, which together with the import time
                            // spacing puts the last-imported curves first.
                            foreach (var curve in reXr.OrderByDescending(n => n.CreateTime))
                            {
                                NoahRemXElement remXml = GenerateXml(curve, curveData.TestId);
                                if (remXml != null)
                                {
                                    rootXml.Add(remXml);
                                    result = true;
                                    // Only curves that produced an element count toward the limit,
                                    // so curves without points do not use up slots.
                                    if (++count >= curveLimit) break;
                                }
                            }
                        }
                        break;
                    case TestId.Reoe:
                        var occlusion = curveData as OcclusionDataSet;
                        if (occlusion != null)
                        {
                            int count = 0;
                            foreach (var curve in occlusion.OrderByDescending(n => n.CreateTime))
                            {
                                NoahRemXElement remXml = GenerateReoeXml(curve);
                                if (remXml != null)
                                {
                                    rootXml.Add(remXml);
                                    result = true;
                                    if (++count >= curveLimit) break;
                                }
                            }
                        }
                        break;
                    case TestId.Recd:
                        var recdData = curveData as RecdDataSet;
                        if (recdData != null)
                        {
                            // The caller's limit is overwritten, and because curveLimit is a
                            // parameter the value 1 also holds for later RECD data sets in this
                            // loop.
                            curveLimit = 1; // Последний измеренный RECD
                            int count = 0;
                            foreach (var curve in recdData.OrderByDescending(n => n.CreateTime))
                            {
                                NoahRemXElement remXml = GenerateRecdXml(curve);
                                if (remXml != null)
                                {
                                    rootXml.Add(remXml);
                                    result = true;
                                    if (++count >= curveLimit) break;
                                }
                            }
                        }
                        break;
                }
            }
            return result;
        }

        /// <summary>
        /// Генерация XML структуры данных 
        /// </summary>
        /// <param name="session">Сеанс</param>
        /// <returns>Структура XML</returns>
        public static NoahRemXElement GenerateXml(ISession session)
        {
            var xml = new NoahRemXElement("HIMSARemStandard");
            // The Version attribute is taken from ModuleId.NOAH2 formatted for NOAH.
            xml.SetAttributeValue("Version", ModuleId.NOAH2.ToNoahFormat(false));
            var remXml = new NoahRemXElement("RealEarData");
            xml.Add(remXml);

            // The call order fixes the element order in the output: REUR, REOR, REIG, REAG, REOE,
            // RECD. The caps are 1, 1, 5, 5, 3 and 1 curves.
            GenerateCurveXml(remXml, session, TestId.Reur, 1);
            GenerateCurveXml(remXml, session, TestId.Reor, 1);
            GenerateCurveXml(remXml, session, TestId.Reig, 5);
            GenerateCurveXml(remXml, session, TestId.Reag, 5);
            GenerateCurveXml(remXml, session, TestId.Reoe, 3);
            GenerateCurveXml(remXml, session, TestId.Recd, 1);

            return xml;
        }

        private static NoahRemXElement ToXml(this RemCurveConditions curveConditions, TestId testId, int? bandsPerOctave = null)
        {
            var xMeasCond = new NoahRemXElement(s_MeasurementConditions);
            // The manufacturer code comes from the suite configuration, and the device type code
            // is the fixed value "1".
            xMeasCond.Add(new NoahRemXElement("ManufacturerCode", SuiteProps.Configuration.NoahVendorId));
            xMeasCond.Add(new NoahRemXElement("DevTypeCode", "1"));
            xMeasCond.Add(new NoahRemXElement("SignalType", curveConditions.SignalType.ToXmlRem()));
            xMeasCond.Add(new NoahRemXElement("SignalOutput", curveConditions.OutputType.ToXml()));
            // SignalFrequency is written only when it is present and non-zero, so a parsed default
            // of 0 leaves no element.
            if (curveConditions.SignalFrequency.HasValue && (curveConditions.SignalFrequency.Value != 0))
            {
                xMeasCond.Add(new NoahRemXElement("SignalFrequency", curveConditions.SignalFrequency));
            }
            if (curveConditions.SignalLevel.HasValue)
            {
                // The level is written with one fractional digit, matching the rounding applied on
                // import.
                xMeasCond.Add(new NoahRemXElement("SignalLevel", curveConditions.SignalLevel.ToFractionString(1)));
            }
            xMeasCond.Add(new NoahRemXElement("UseRealEarCoupler", curveConditions.InCoupler));
            // The identification written here is what GetReigDataSet checks when REIG data is read
            // back.
            xMeasCond.Add(new NoahRemXElement("MeasurementIdentification", testId.ToMeasurementId()));

            return xMeasCond;
        }

        private static NoahRemXElement GenerateXml(RemCurveData dataCurve, TestId testId)
        {
            // A curve without points yields null, which GenerateCurveXml skips without counting
            // it.
            if (dataCurve?.Points == null || dataCurve.Points.Length == 0) return null;

            // With no target given, points are resampled only when they exceed 24 bands per
            // octave.
            var points = ComplyWithBandsPerOctave(dataCurve.Points);

            var xEntry = new NoahRemXElement(testId.ToElmentName());
            // The bands-per-octave figure passed to ToXml is measured on the resampled points, not
            // on the stored ones.
            xEntry.Add(dataCurve.Conditions.ToXml(testId, OctaveRecalculations.BandsPerOctave(points)));
            for (int i = 0; i < points.Length; i++)
            {
                xEntry.Add(points[i].PointToXml());
            }

            return xEntry;
        }

        private static NoahRemXElement GenerateReoeXml(OcclusionCurveData oeData)
        {
            // Both series must be present and of equal length, otherwise nothing is written for
            // this curve.
            if (oeData.ReurPoints == null || oeData.ReorPoints == null) return null;
            if (oeData.ReurPoints.Length != oeData.ReorPoints.Length) return null;

            var xEntry = new NoahRemXElement(TestId.Reoe.ToElmentName());
            // Both series are brought to a common resolution: the smaller of their band counts,
            // capped at 24. For example, REUR at 48 and REOR at 12 give 12. REUR is then resampled
            // to 12 bins, and REOR is left unchanged because it already matches and is not above
            // 24.
            int octave = Math.Min(24, Math.Min(OctaveRecalculations.BandsPerOctave(oeData.ReurPoints),
                OctaveRecalculations.BandsPerOctave(oeData.ReorPoints)));
            var recalcReurPoints = ComplyWithBandsPerOctave(oeData.ReurPoints, octave);
            var recalcReorPoints = ComplyWithBandsPerOctave(oeData.ReorPoints, octave);
            xEntry.Add(oeData.Conditions.ToXml(TestId.Reoe, OctaveRecalculations.BandsPerOctave(recalcReurPoints)));
            for (int i = 0; i < recalcReurPoints.Length; i++)
            {
                xEntry.Add(recalcReurPoints[i].PointToXml("REUR"));
            }
            for (int i = 0; i < recalcReorPoints.Length; i++)
            {
                xEntry.Add(recalcReorPoints[i].PointToXml("REOR"));
            }

            return xEntry;
        }

        private static NoahRemXElement GenerateRecdXml(RecdCurveData recdData)
        {
            if (!recdData.HaveRecd) return null;
            // Output points are computed by the curve object; a null result means no RECD element
            // is produced.
            var points = recdData.CalcRecdPoints();
            if (points == null) return null;

            var xEntry = new NoahRemXElement(TestId.Recd.ToElmentName());
            xEntry.Add(recdData.Conditions.ToXml(TestId.Recd, OctaveRecalculations.BandsPerOctave(points)));
            for (int i = 0; i < points.Length; i++)
            {
                xEntry.Add(points[i].PointToXml("RECD"));
            }

            return xEntry;
        }

        /// <summary>
        /// Because &amp;&amp; binds tighter than ||, points are resampled when a target is given
        /// and differs from the measured bands, or when the measured bands exceed 24. With no
        /// target, 12 bands are left as they are and 48 bands are resampled to 24; with a target of
        /// 12, 12 bands are left unchanged.
        /// </summary>
        private static ProbePoint[] ComplyWithBandsPerOctave(ProbePoint[] points, int? bandsPerOctave = null)
        {
            var b = OctaveRecalculations.BandsPerOctave(points);
            if (bandsPerOctave != null && bandsPerOctave.Value != b || b > 24)
            {
                // The bins span from the first to the last point's frequency, so points must not
                // be empty; GenerateXml checks this before the call.
                s_octaveRecalculator.CalcBins(bandsPerOctave ?? 24, points.First().Frequency, points.Last().Frequency);
                return s_octaveRecalculator.Calc(points, true).ToArray();
            }
            return points;
        }

        private static NoahRemXElement PointToXml(this ProbePoint remPoint, string pointName = null)
        {
            // Child names and value formats mirror those read by ConvertToProbePoints, so exported
            // points can be parsed back; levels are written with one fractional digit.
            var xPoint = new NoahRemXElement(pointName ?? "Point");
            xPoint.Add(new NoahRemXElement("Frequency", remPoint.Frequency));
            xPoint.Add(new NoahRemXElement("Input", remPoint.Input.ToFractionString(1)));
            xPoint.Add(new NoahRemXElement("Output", remPoint.Output.ToFractionString(1)));
            return xPoint;
        }
    }
}
