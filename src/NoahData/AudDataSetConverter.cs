using Common.Data.Aud.ACT;
using Common.Data.Aud.Audiometry;
using Common.Data.Aud.Common;
using Common.Data.Aud.Speech;
using Common.Data.Aud.SpeechRecognition;
using Common.Data.Aud.WordRecognition;
using Common.Data.Common;
using Common.Data.Helpers;
using Common.Data.VROA;
using Common.Interfaces.Data;
using Common.Interfaces.Enums;
using Common.Interfaces.Sessions;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace NoahData
{
    /// <summary>
    /// Converts Data Set  to XML representation and back.
    /// </summary>
    internal static class AudDataSetConverter
    {
        #region Private Methods

        private const string s_Unknown = "Unknown";
        /// <summary>
        /// Cached for the process once GetDataSet has run. Until then it is null, which the XML
        /// writers treat as false, so XML generated before any read ignores the registry setting.
        /// </summary>
        private static bool? m_useACforIP;

        /// <summary>
        /// Returns DataSets found in xElement.
        /// </summary>
        /// <param name="xElement"></param>
        public static IEnumerable<IDataSet> GetDataSet(XElement xElement)
        {
            var dataSets = new List<IDataSet>();

            // The registry is read only on the first call, so a later change to UseACforIP takes
            // effect only in a new process. A missing key, a missing value or a non-integer value
            // all mean false.
            if (!m_useACforIP.HasValue)
            {
                using var key = Registry.LocalMachine?.OpenSubKey("SOFTWARE\\SelviTix\\NOAH", false);
                var registryValue = key?.GetValue("UseACforIP", 0);
                m_useACforIP = registryValue is int value && value != 0;
            }

            AudiometryDataSet audiometryDataSet = null;
            SpeechRecognitionDataSet srDataSet = null;
            WordRecognitionDataSet wrDataSet = null;
            ActDataSet actDataSet = null;

            // Only direct child elements are examined, and unknown names are ignored. Each data
            // set is created on its first matching element, so the result holds one set per kind
            // present, in order of first appearance.
            foreach (var element in xElement.Nodes().OfType<XElement>())
            {
                switch (element.Name.LocalName)
                {
                    case "ToneThresholdAudiogram":
                    case "UncomfortableLevel":
                    case "MostComfortableLevel":
                        if (audiometryDataSet == null)
                        {
                            audiometryDataSet = new AudiometryDataSet();
                            dataSets.Add(audiometryDataSet);
                        }
                        var audiometryCurveData = ConvertToneAudiogram(element, audiometryDataSet);
                        audiometryDataSet.Add(audiometryCurveData);
                        break;
                    case "SpeechDiscriminationAudiogram":
                    case "SpeechMostComfortableLevel":
                    case "SpeechUncomfortableLevel":
                        if (wrDataSet == null)
                        {
                            wrDataSet = new WordRecognitionDataSet();
                            dataSets.Add(wrDataSet);
                        }

                        var wrCurveData = ConvertToWrData(element);
                        wrDataSet.Add(wrCurveData);
                        break;
                    case "SpeechReceptionThresholdAudiogram":
                        if (srDataSet == null)
                        {
                            srDataSet = new SpeechRecognitionDataSet();
                            dataSets.Add(srDataSet);
                        }

                        var srtCurveData = ConvertToSrtData(element);
                        srDataSet.Add(srtCurveData);
                        break;
                    case "SupplementaryData":
                        // SupplementaryData without a usable NCL adds nothing and creates no ACT
                        // data set.
                        var actCurveData = ConvertToActData(element);
                        if (actCurveData == null)
                            break;
                        if (actDataSet == null)
                        {
                            actDataSet = new ActDataSet();
                            dataSets.Add(actDataSet);
                        }
                        actDataSet.Add(actCurveData);
                        break;
                }
            }

            return dataSets;
        }

        /// <summary>
        /// Earside is read before the transducer and masking data because both are derived from it.
        /// The AudMeasurementConditions element is returned so callers can read the speech-specific
        /// fields from it.
        /// </summary>
        private static XElement ReadMeasurementConditions
        (
            XElement xElement,
            IBaseAudiometryMaskedCurveData curveData
        )
        {
            var xMc = xElement.NoahAudElement("AudMeasurementConditions");

            curveData.Signal = TypeConverter.ToSignalAud(xMc.NoahAudElement("StimulusSignalType"), false);
            curveData.IsPulsed = TypeConverter.ToIsPulsed(xMc.NoahAudElement("StimulusPresentationType"));

            curveData.MaskingSignal = TypeConverter.ToSignalAud(xMc.NoahAudElement("MaskingSignalType"), true);

            curveData.AudioMode = TypeConverter.ToAudioMode(xMc.NoahAudElement("StimulusdBWeighting"));

            var stimulusSignalOutput = xMc.NoahAudElement("StimulusSignalOutput");
            curveData.Earside = TypeConverter.ToEarside(stimulusSignalOutput);

            var transducer = TypeConverter.ToTransducer(xMc, false);
            curveData.TransducerData = new TransducerData(transducer, curveData.Earside);

            var maskingSignalOutput = xMc.NoahAudElement("MaskingSignalOutput");
            // The masking side is stored relative to the stimulus side.
            // GenerateMeasurementConditionXml reverses this with FromMaskingEarside.
            curveData.MaskingEarside = curveData.Earside.ToMaskingEarside(TypeConverter.ToEarside(maskingSignalOutput));

            curveData.MaskingTransducerData = new TransducerData(TypeConverter.ToTransducer(xMc, true));

            var xConditions = xMc.NoahAudElement("HearingInstrument_1_Condition");
            curveData.IsAided = TypeConverter.ToAided(xConditions);

            return xMc;
        }

        private static WordRecognitionCurveData ConvertToWrData(XElement xElement)
        {
            var curveData = new WordRecognitionCurveData();
            var xMeasurementConditions = ReadMeasurementConditions(xElement, curveData);

            curveData.WordListType =
                TypeConverter.ToWordListType(xMeasurementConditions.NoahAudElement("StimulusAuxiliary"));
            curveData.ListName = xMeasurementConditions.NoahAudElement("WordListName")?.Value;

            curveData.ThresholdType = TypeConverter.ToThresholdType(xElement);

            IEnumerable<XElement> points;
            // UCL and MCL points carry no score or word count, so FixedScore and FixedWordCount
            // stay null for them.
            bool fixedScore = true;
            switch (curveData.ThresholdType)
            {
                case ThresholdType.SpeechIntelligibility:
                    points = xElement.NoahAudElements("SpeechDiscriminationPoints");
                    break;
                case ThresholdType.UncomfortableLevel:
                    points = xElement.NoahAudElements("SpeechUncomfortablePoint");
                    fixedScore = false;
                    break;
                case ThresholdType.MostComfortableLevel:
                    points = xElement.NoahAudElements("SpeechMostComfortablePoint");
                    fixedScore = false;
                    break;
                // Any other threshold type is read from SpeechDiscriminationPoints, the same as
                // speech intelligibility.
                default:
                    points = xElement.NoahAudElements("SpeechDiscriminationPoints");
                    break;
            }

            foreach (var point in points)
            {
                var wordRecognitionDataPoint = new SpeechDataPoint
                {
                    FixedScore = fixedScore ? (int)TypeConverter.Convert(point.NoahAudElement("ScorePercent"), 0.0) : (double?)null,
                    Level = (int)TypeConverter.Convert(point.NoahAudElement("StimulusLevel"), 0.0),
                    MaskingLevel = TypeConverter.Convert<double?>(point.NoahAudElement("MaskingLevel")).ToInt(),
                    FixedWordCount = fixedScore ? TypeConverter.Convert<double?>(point.NoahAudElement("NumberOfWords")).ToInt() : (int?)null,
                    Status = TypeConverter.ToStatusAud(point.NoahAudElement("SpeechPointStatus"))
                };

                curveData.Add(wordRecognitionDataPoint);
            }
            return curveData;
        }

        private static SpeechRecognitionCurveData ConvertToSrtData(XElement xElement)
        {
            var curveData = new SpeechRecognitionCurveData();

            var xMeasurementConditions = ReadMeasurementConditions(xElement, curveData);

            curveData.WordListType =
                TypeConverter.ToWordListType(xMeasurementConditions.NoahAudElement("StimulusAuxiliary"));
            curveData.ListName = xMeasurementConditions.NoahAudElement("WordListName")?.Value;
            
            var xSpeechThresholdType = xMeasurementConditions.NoahAudElement("SpeechThresholdType");
            // SAT and SDT both become SpeechDiscrimination, so the two can't be told apart after
            // reading. SRT, a missing element or any other value becomes SpeechIntelligibility.
            switch (xSpeechThresholdType?.Value)    // only expect SRT, SAT or SDT..
            {
                case "SAT":
                case "SDT":
                    curveData.ThresholdType = ThresholdType.SpeechDiscrimination;
                    break;
                case "SRT":
                default:
                    curveData.ThresholdType = ThresholdType.SpeechIntelligibility;
                    break;
            }

            SpeechDataPoint normalDataPoint = null;

            foreach (var point in xElement.NoahAudElements("SpeechReceptionPoints"))
            {
                // The (int) casts truncate: a ScorePercent of 66.67 is stored as 66 and a
                // StimulusLevel of 32.5 as 32.
                var speechReceptionDataPoint = new SpeechDataPoint
                {
                    FixedScore = (int)TypeConverter.Convert(point.NoahAudElement("ScorePercent"), 0.0),
                    Level = (int)TypeConverter.Convert(point.NoahAudElement("StimulusLevel"), 0.0),
                    MaskingLevel = TypeConverter.Convert<double?>(point.NoahAudElement("MaskingLevel")).ToInt(),
                    FixedWordCount = TypeConverter.Convert<double?>(point.NoahAudElement("NumberOfWords")).ToInt(),
                    Status = TypeConverter.ToStatusAud(point.NoahAudElement("SpeechPointStatus"))
                };

                // The point closest to 50% becomes the current one
                if (normalDataPoint == null ||
                    Math.Abs(50 - (int)speechReceptionDataPoint.FixedScore) < Math.Abs(50 - (int)normalDataPoint.FixedScore))
                {
                    // A strict less-than keeps the earlier of two equally distant points. Scores
                    // 40 then 60 are both 10 from 50, so 40 stays current.
                    normalDataPoint = speechReceptionDataPoint;
                }

                curveData.Add(speechReceptionDataPoint);
            }

            if (normalDataPoint != null)
            {
                curveData.CurrentDataPoint = normalDataPoint;
            }

            return curveData;
        }

        private static AudiometryCurveData ConvertToneAudiogram(XElement xElement,
            AudiometryDataSet audiometryDataSet)
        {
            var audiometryCurveData = audiometryDataSet.CreateCurve();
            ReadMeasurementConditions(xElement, audiometryCurveData);
            audiometryCurveData.ThresholdType = TypeConverter.ToThresholdType(xElement);

            foreach (var point in xElement.NoahAudElements("TonePoints"))
            {
                AudiometryDataPoint audiometryDataPoint;

                var additionalMaskingPoint = point.NoahAudElement("AdditionalMaskingPoint");
                // With an AdditionalMaskingPoint, the masked values become the main Level, Status
                // and MaskingLevel, and the outer point's values become UnmaskedLevel and
                // UnmaskedStatus. GenerateXml writes the same split back for format 502 and above.
                if (additionalMaskingPoint != null)
                {
                    audiometryDataPoint = new AudiometryDataPoint
                    {
                        Frequency = TypeConverter.Convert(point.NoahAudElement("StimulusFrequency"), 0),

                        Level = (int)TypeConverter.Convert(additionalMaskingPoint.NoahAudElement("AdditionalStimulusLevel"), 0d),
                        Status = TypeConverter.ToStatusAud(additionalMaskingPoint.NoahAudElement("AdditionalMaskingPointStatus")),

                        MaskingLevel = TypeConverter.Convert<double?>(additionalMaskingPoint.NoahAudElement("AdditionalMaskingLevel")).ToInt(),

                        UnmaskedLevel = (int)TypeConverter.Convert(point.NoahAudElement("StimulusLevel"), 0d),
                        UnmaskedStatus = TypeConverter.ToStatusAud(point.NoahAudElement("TonePointStatus")),
                    };
                }
                else
                {
                    audiometryDataPoint = new AudiometryDataPoint
                    {
                        Frequency = TypeConverter.Convert(point.NoahAudElement("StimulusFrequency"), 0),
                        Level = (int)TypeConverter.Convert(point.NoahAudElement("StimulusLevel"), 0d),
                        Status = TypeConverter.ToStatusAud(point.NoahAudElement("TonePointStatus")),                        
                        MaskingLevel = TypeConverter.Convert<double?>(point.NoahAudElement("MaskingLevel")).ToInt()
                    };
                }

                audiometryCurveData.Add(audiometryDataPoint);
            }
            return audiometryCurveData;
        }

        private static ActCurveData ConvertToActData(XElement xNode)
        {
            // A missing ACT element and an NCL that does not convert both return null, so the
            // caller never creates an empty ACT data set.
            var xAct = xNode.NoahAudElement("ACT");

            if (xAct == null)
            {
                return null;
            }

            var xNcl = xAct.NoahAudElement("NCL");
            var ncl = xNcl == null
                ? default(double?)
                : TypeConverter.Convert<double?>(xNcl);

            if (ncl == null)
            {
                return null;
            }

            return new ActCurveData { NCL = ncl };
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Creates an XML representation of the DataSets in the Session.
        /// </summary>
        /// <param name="session"></param>
        public static NoahAudXElement GenerateXml
        (
            ISession session,
            Int16? format
        )
        {
            var xReturn = new NoahAudXElement("HIMSAAudiometricStandard", format);
            // With a null format, the Version attribute falls back to the Aud module's Noah
            // format.
            xReturn.SetAttributeValue("Version", format ?? ModuleId.Aud.ToNoahFormat());

            WordRecognitionDataSet wrSessionDataSet = null;
            NoahAudXElement xActs = null;
            var countTonePoints = 0;
            var countUCL = 0;
            var countMCL = 0;
            var countWordPoints = 0;
            var countSrtPoints = 0;

            // Sorting by TestId fixes the element order whatever order the session was filled in.
            // Speech MCL/UCL, tone notes and ACT are appended after this loop, in that order.
            foreach (var iDataSet in session.OrderBy(n => n.TestId))
            {
                switch (iDataSet.TestId)
                {
                    case TestId.Audiometry:
                        if (iDataSet is AudiometryDataSet ttaDataSet)
                        {
                            // Curves with ThresholdType None are written as threshold audiograms.
                            foreach (var curveData in ttaDataSet.Where(n => n.ThresholdType.IsThreshold() || n.ThresholdType == ThresholdType.None))
                            {
                                // Tone threshold curves share the limit of 18 with the VROA curves
                                // written in the default case, since both pass countTonePoints.
                                AddXml(GenerateXml(curveData, format), ref countTonePoints, 18,
                                    ref xReturn);
                            }

                            foreach (var curveData in ttaDataSet.Where(n => n.ThresholdType.IsUcl()))
                            {
                                AddXml(GenerateXml(curveData, format), ref countUCL, 6, ref xReturn);
                            }

                            foreach (var curveData in ttaDataSet.Where(n => n.ThresholdType.IsMcl()))
                            {
                                AddXml(GenerateXml(curveData, format), ref countMCL, 6, ref xReturn);
                            }
                        }
                        break;

                    case TestId.SpeechRecognition:
                        if (iDataSet is SpeechRecognitionDataSet srtDataSet)
                        {
                            foreach (var curveData in srtDataSet.Where(n => n.ThresholdType.IsLikeThreshold() || n.ThresholdType.IsSDT()))
                            {
                                AddXml(GenerateSrtXml(curveData, format), ref countSrtPoints, 12,
                                    ref xReturn);
                            }
                        }
                        break;

                    case TestId.WordRecognition:
                        // This is assigned for every WordRecognition set, so only the last one's
                        // MCL and UCL curves are appended after the loop. If that last set is not
                        // a WordRecognitionDataSet, none are appended.
                        wrSessionDataSet = iDataSet as WordRecognitionDataSet;
                        if (wrSessionDataSet != null)
                        {
                            foreach (var curveData in wrSessionDataSet.Where(n => n.ThresholdType == ThresholdType.SpeechIntelligibility))
                            {
                                AddXml(GenerateWrXml(curveData, format), ref countWordPoints, 12,
                                    ref xReturn);
                            }
                        }
                        break;

                    case TestId.Act:
                        // A null format compares false, so ACT is written only for an explicit
                        // format of 502 or above. Each curve replaces xActs, so only the last
                        // curve is written, and a last curve without NCL leaves none.
                        if (format >= 502 && iDataSet is ActDataSet actDataSet)
                        {
                            foreach (var curveData in actDataSet)
                            {
                                xActs = GenerateActXml(curveData, format);
                            }
                        }
                        break;

                    default:
                        // Any other TestId is written only when it is a VROADataSet. Its curves
                        // are sorted by ThresholdType and count toward the same 18-curve tone
                        // limit.
                        if (iDataSet is VROADataSet vr)
                        {
                            foreach (var curveData in vr.OrderBy(n => n.ThresholdType))
                            {
                                AddXml(GenerateXml(curveData, format), ref countTonePoints, 18,
                                    ref xReturn);
                            }
                        }
                        break;
                }
            }

            if (wrSessionDataSet != null)
            {
                AddSpeechUclAndMcl(wrSessionDataSet, xReturn, format);
            }

            AddToneNote(xReturn, session);

            if (xActs != null)
            {
                xReturn.Add(xActs);
            }  

            return xReturn;
        }

        private static void AddToneNote(NoahAudXElement xElement, ISession session)
        {
            // Without a device name no ToneNotes element is written at all, even if a serial or
            // calibration date is set.
            if (string.IsNullOrEmpty(session.DeviceName))
                return;

            var xToneNotes = new NoahAudXElement("ToneNotes");
            xToneNotes.Add(new NoahAudXElement("AudiometerMakeModel", session.DeviceName));
            if (!string.IsNullOrEmpty(session.DeviceSerial))
                xToneNotes.Add(new NoahAudXElement("AudiometerSerialNumber", session.DeviceSerial));
            // DateTime.MinValue is treated the same as no calibration date.
            if (session.CalibrationDate != null && session.CalibrationDate != DateTime.MinValue)
                xToneNotes.Add(new NoahAudXElement("AudiometerLastCalibration", session.CalibrationDate));
            xElement.Add(xToneNotes);
        }

        private static void AddSpeechUclAndMcl(WordRecognitionDataSet wrDataSet, NoahAudXElement xElement,
            int? format)
        {
            // MCL curves are written before UCL curves, at most 12 of each. Unlike in AddXml, an
            // empty curve still takes one of the 12 slots; its null element is ignored by
            // XContainer.Add.
            var count = 0;
            foreach (var curveData in wrDataSet.Where(n => n.ThresholdType == ThresholdType.MostComfortableLevel))
            {
                if (count++ < 12)
                {
                    xElement.Add(GenerateWrXml(curveData, format));
                }
            }

            count = 0;
            foreach (var curveData in wrDataSet.Where(n => n.ThresholdType == ThresholdType.UncomfortableLevel))
            {
                if (count++ < 12)
                {
                    xElement.Add(GenerateWrXml(curveData, format));
                }
            }
        }

        /// <summary>
        /// Shortens a word list name to maxLength in stages, stopping as soon as it fits. It drops
        /// the part up to the first '/', strips separators, strips lowercase vowels, then
        /// truncates. Example: "Adult NU-6 List (Female)" (24 chars) loses ' ', '-', '(' and ')' to
        /// become "AdultNU6ListFemale" (18), then 'a' and 'e' to end as "AdultNU6ListFml" (15).
        /// </summary>
        private static String MakeWordListName(SpeechCurveData curveData, int maxLength = 16)
        {
            String name = curveData.ListName?.Trim();
            // Each character is removed everywhere in one Replace. The length is checked before
            // each character, so characters later in the list survive once the name fits.
            void _remove(Char[] toRemove)
            {
                foreach (Char remove in toRemove)
                {
                    if (name.Length <= maxLength)
                        break;
                    name = name.Replace(remove.ToString(), String.Empty);
                }
            }

            // A blank or missing name yields null, and the callers then omit WordListName.
            if (String.IsNullOrEmpty(name))
                return null;

            if (name.Length > maxLength)
            {
                int pos = name.IndexOf("/");
                if (pos >= 0)
                    name = name.Substring(pos + 1).Trim();
            }

            if (name.Length > maxLength)
            {
                _remove(new Char[] { ' ', '&', '-', '_', '.', ',', '(', ')' });
            }

            if (name.Length > maxLength)
            {
                _remove(new Char[] { 'a', 'e', 'o', 'i', 'u', 'y' });
            }

            if (name.Length > maxLength)
            {
                name = name.Substring(0, maxLength);
            }

            return name;
        }

        private static NoahAudXElement GenerateWrXml(SpeechCurveData curveData, int? format)
        {
            // An empty curve produces no element; callers rely on the null to skip it.
            if (curveData.Count == 0) return null;

            NoahAudXElement xCurve;
            int maxPoints;

            switch (curveData.ThresholdType)
            {
                case ThresholdType.MostComfortableLevel:
                    xCurve = new NoahAudXElement("SpeechMostComfortableLevel");
                    // MCL and UCL curves are written with a single point; further points are
                    // dropped.
                    maxPoints = 1;
                    break;
                case ThresholdType.UncomfortableLevel:
                    xCurve = new NoahAudXElement("SpeechUncomfortableLevel");
                    maxPoints = 1;
                    break;
                default:
                    xCurve = new NoahAudXElement("SpeechDiscriminationAudiogram");
                    // Discrimination curves are capped at 24 points.
                    maxPoints = 24;
                    break;
            }

            var xMcs = GenerateMeasurementConditionXml(curveData, format);

            if (curveData.WordListType != WordListType.Unknown)
            {
                xMcs.Add(new NoahAudXElement("StimulusAuxiliary", curveData.WordListType.ToXml()));
            }
            String wordListName = MakeWordListName(curveData);
            if (wordListName!=null)
                xMcs.Add(new NoahAudXElement("WordListName", wordListName));

            xCurve.Add(xMcs);

            var c = 0;
            foreach (var point in curveData)
            {
                if (c++ >= maxPoints)
                {
                    break;
                }

                NoahAudXElement xPoint;

                switch (curveData.ThresholdType)
                {
                    case ThresholdType.SpeechDiscrimination:
                        xPoint = new NoahAudXElement("SpeechDiscriminationPoints");
                        break;
                    case ThresholdType.UncomfortableLevel:
                        xPoint = new NoahAudXElement("SpeechUncomfortablePoint");
                        break;
                    case ThresholdType.MostComfortableLevel:
                        xPoint = new NoahAudXElement("SpeechMostComfortablePoint");
                        break;
                    default:
                        xPoint = new NoahAudXElement("SpeechDiscriminationPoints");
                        break;
                }

                xPoint.Add(new NoahAudXElement("StimulusLevel", point.Level.ToFractionString()));

                if (point.IsMasked)
                {
                    xPoint.Add(new NoahAudXElement("MaskingLevel", point.MaskingLevel.ToFractionString()));
                }

                // The score is FixedScore when set, otherwise the mean word Weight times 100. A
                // point with neither is written as "0.00".
                xPoint.Add(point.FixedScore != null || point.Count != 0
                    ? new NoahAudXElement("ScorePercent",
                        (point.FixedScore ?? point.Sum(n => n.Weight) / point.Count * 100).ToFractionString(2))
                    : new NoahAudXElement("ScorePercent", "0.00"));

                // FixedWordCount takes precedence over the number of words. With neither,
                // NumberOfWords is omitted.
                if (point.FixedWordCount != null)
                {
                    xPoint.Add(new NoahAudXElement("NumberOfWords", point.FixedWordCount));
                }
                else if (point.Count > 0)
                {
                    xPoint.Add(new NoahAudXElement("NumberOfWords", point.Count));
                }

                // Point status is written only for an explicit format of 502 or above; a null
                // format omits it.
                if (format >= 502)
                {
                    xPoint.Add(new NoahAudXElement("SpeechPointStatus", point.Status.ToXml()));
                }

                xCurve.Add(xPoint);
            }

            return xCurve;
        }

        private static NoahAudXElement GenerateSrtXml(SpeechCurveData curveData, int? format)
        {
            if (curveData.Count == 0) return null;

            var xCurve = new NoahAudXElement("SpeechReceptionThresholdAudiogram");

            var xMcs = GenerateMeasurementConditionXml(curveData, format);

            if (curveData.WordListType != WordListType.Unknown)
            {
                xMcs.Add(new NoahAudXElement("StimulusAuxiliary", curveData.WordListType.ToXml()));
            }

            String wordListName = MakeWordListName(curveData);
            if (wordListName != null)
                xMcs.Add(new NoahAudXElement("WordListName", wordListName));

            xMcs.Add(new NoahAudXElement("SpeechThresholdType", curveData.ThresholdType.IsSDT() ? "SDT" : "SRT"));

            xCurve.Add(xMcs);

            // Unlike word recognition curves, SRT points have no count limit.
            foreach (var point in curveData)
            {
                var xPoint = new NoahAudXElement("SpeechReceptionPoints");

                xPoint.Add(new NoahAudXElement("StimulusLevel", point.Level.ToFractionString()));

                if (point.IsMasked)
                {
                    xPoint.Add(new NoahAudXElement("MaskingLevel", point.MaskingLevel.ToFractionString()));
                }

                // Points whose status is not like-valid are written with score 0 even when
                // FixedScore is set.
                xPoint.Add(new NoahAudXElement("ScorePercent",
                    (point.Status.IsLikeValid()
                        ? (point.FixedScore ??
                           ((point.Count == 0) ? 0 : point.Sum(n => n.Weight) / point.Count * 100))
                        : 0).ToFractionString(2)));

                if (point.FixedWordCount != null)
                {
                    xPoint.Add(new NoahAudXElement("NumberOfWords", point.FixedWordCount));
                }
                else if (point.Count > 0)
                {
                    xPoint.Add(new NoahAudXElement("NumberOfWords", point.Count));
                }

                if (format >= 502)
                {
                    xPoint.Add(new NoahAudXElement("SpeechPointStatus", point.Status.ToXml()));
                }

                xCurve.Add(xPoint);
            }

            return xCurve;
        }

        private static NoahAudXElement
            GenerateMeasurementConditionXml(IBaseAudiometryMaskedCurveData curveData, int? format)
        {
            var xMeasureCondition = new NoahAudXElement("AudMeasurementConditions");
            // HaveMasked decides everything masking-related. A masked curve without its own
            // masking transducer reuses the stimulus transducer; an unmasked curve drops any
            // masking transducer and writes the "No..." placeholders.
            var haveMasked = curveData.HaveMasked;

            var transducer = curveData.TransducerData?.Transducer;
            var maskingTransducer = curveData.MaskingTransducerData?.Transducer;

            if (haveMasked)
            {
                if (maskingTransducer == null)
                {
                    maskingTransducer = transducer;
                }
            }
            else
            {
                maskingTransducer = null;
            }

            // An unknown stimulus signal is written as tone.
            xMeasureCondition.Add(new NoahAudXElement("StimulusSignalType",
                curveData.Signal == SignalType.Unknown ? SignalType.Tone.ToXml() : curveData.Signal.ToXml()));
            xMeasureCondition.Add(new NoahAudXElement("MaskingSignalType",
                haveMasked ? curveData.MaskingSignal.ToXml() : "NoSignalApplied"));
            xMeasureCondition.Add(new NoahAudXElement("StimulusSignalOutput",
                transducer != null ? transducer.ToXml(curveData.Earside, m_useACforIP == true) : s_Unknown));
            xMeasureCondition.Add(new NoahAudXElement("MaskingSignalOutput", maskingTransducer != null
                ? maskingTransducer.ToXml(curveData.Earside.FromMaskingEarside(curveData.MaskingEarside),
                    m_useACforIP == true)
                : haveMasked ? s_Unknown : "NoSignalOutput"));
            xMeasureCondition.Add(new NoahAudXElement("StimulusdBWeighting",
                curveData.AudioMode.IsSPL() ? "SPL" : "HL"));

            // Masking dB weighting is taken from the stimulus AudioMode.
            xMeasureCondition.Add(new NoahAudXElement("MaskingdBWeighting",
                haveMasked ? (curveData.AudioMode.IsSPL() ? "SPL" : "HL") : "NodBWeighting"));

            // Continuous presentation is expressed by leaving StimulusPresentationType out.
            if (curveData.IsPulsed)
            {                
                xMeasureCondition.Add(new NoahAudXElement("StimulusPresentationType", "PulsedPresentation"));
            }

            xMeasureCondition.Add(new NoahAudXElement("StimulusTransducerType",
                transducer != null ? transducer.ToXml(format) : s_Unknown));
            // MaskingTransducerType is written only for masked curves.
            if (haveMasked)
            {
                xMeasureCondition.Add(new NoahAudXElement("MaskingTransducerType",
                    maskingTransducer != null ? maskingTransducer.ToXml(format) : haveMasked ? s_Unknown : "NoTransducerType"));
            }

            if (transducer != null)
            {
                // TransducerDescription is cut to its first 16 characters.
                xMeasureCondition.Add(new NoahAudXElement("TransducerDescription",
                    transducer.ShortLocalName.Length <= 16
                        ? transducer.ShortLocalName
                        : transducer.ShortLocalName.Substring(0, 16)));
            }

            xMeasureCondition.Add(new NoahAudXElement("HearingInstrument_1_Condition",
                curveData.IsAided ? "Aided1" : "UnAided"));

            return xMeasureCondition;
        }

        private static NoahAudXElement GenerateXml(AudiometryCurveData curveData, int? format)
        {
            // Empty curves return null, so AddXml skips them without using a slot.
            if (curveData.Count == 0) return null;

            NoahAudXElement xCurve;

            switch (curveData.ThresholdType)
            {
                case ThresholdType.ToneThreshold:
                    xCurve = new NoahAudXElement("ToneThresholdAudiogram");
                    break;
                case ThresholdType.UncomfortableLevel:
                    xCurve = new NoahAudXElement("UncomfortableLevel");
                    break;
                case ThresholdType.MostComfortableLevel:
                    xCurve = new NoahAudXElement("MostComfortableLevel");
                    break;
                default:
                    xCurve = new NoahAudXElement("ToneThresholdAudiogram");
                    break;
            }

            xCurve.Add(GenerateMeasurementConditionXml(curveData, format));

            var c = 0;
            foreach (var point in curveData)
            {
                // At most 24 points per tone curve; later points are dropped.
                if (c++ >= 24)
                {
                    break;
                }

                var xPoint = new NoahAudXElement("TonePoints");
                // From format 502 on, a masked point is written as the unmasked reading plus an
                // AdditionalMaskingPoint holding the masked reading. Older or null formats write
                // the masking inline, with MaskingFrequency equal to the stimulus frequency.
                var applyMasked = (format >= 502 && point.IsMasked);
                if (applyMasked)
                {
                    var xSubMasking = new NoahAudXElement("AdditionalMaskingPoint");

                    xSubMasking.Add(new NoahAudXElement("AdditionalStimulusLevel", point.Level.ToFractionString()));
                    xSubMasking.Add(new NoahAudXElement("AdditionalMaskingLevel", point.MaskingLevel.ToFractionString()));
                    xSubMasking.Add(new NoahAudXElement("AdditionalMaskingPointStatus",
                        point.Status.ToXml()));

                    xPoint.Add(new NoahAudXElement("StimulusFrequency", point.Frequency));
                    xPoint.Add(new NoahAudXElement("StimulusLevel", point.UnmaskedLevel.ToFractionString()));
                    // A point with no unmasked status is written as heard.
                    xPoint.Add(new NoahAudXElement("TonePointStatus", (point.UnmaskedStatus?.ToXml() ?? AudStatus.Heard.ToXml())));

                    xPoint.Add(xSubMasking);
                }
                else
                {
                    xPoint.Add(new NoahAudXElement("StimulusFrequency", point.Frequency));
                    xPoint.Add(new NoahAudXElement("StimulusLevel", point.Level.ToFractionString()));

                    if (point.IsMasked)
                    {
                        xPoint.Add(new NoahAudXElement("MaskingFrequency", point.Frequency));
                        xPoint.Add(new NoahAudXElement("MaskingLevel", point.MaskingLevel.ToFractionString()));
                    }

                    xPoint.Add(new NoahAudXElement("TonePointStatus", point.Status.ToXml()));
                }

                xCurve.Add(xPoint);
            }

            return xCurve;
        }

        /// <summary>
        /// Returns null when NCL has no value. Both Version attributes are fixed at 1.
        /// </summary>
        private static NoahAudXElement GenerateActXml(ActCurveData actCurveData, Int16? format)
        {
            if (!actCurveData.NCL.HasValue)
                return null;

            var xNoahSupplementaryData = new NoahAudXElement("SupplementaryData");
            var xInfo = new NoahAudXElement("Information");
            xInfo.SetAttributeValue("Version", 1);
            xInfo.SetAttributeValue("Comments", "ACT Result");
            xNoahSupplementaryData.Add(xInfo);

            var xActMeasures = new NoahAudXElement("ACT");
            xActMeasures.SetAttributeValue("Version", 1);

            var xNcl = new NoahAudXElement("NCL", actCurveData.NCL.Value);
            xActMeasures.Add(xNcl);

            xNoahSupplementaryData.Add(xActMeasures);

            return xNoahSupplementaryData;
        }

        private static void AddXml(NoahAudXElement xml, ref int count, int max, ref NoahAudXElement xReturn)
        {
            if (xml == null)
                return;
            // The counter keeps advancing past max, and curves beyond max are dropped without
            // notice. A null element from an empty curve returns before counting, so it never
            // takes a slot.
            if (count++ < max)
                xReturn.Add(xml);
        }

        #endregion
    }
}
