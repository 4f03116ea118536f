/*
 * Translates in both directions between the application's enums and transducer objects and the
 * string codes used in an XML exchange format. The ToXml-style extension methods turn enum values,
 * transducers, test ids, prescriptions and numbers into element text. The To... methods on
 * XElement read element text, or for thresholds the element name, back into enums, usually mapping
 * a null element or unmatched text to an Unknown or Undefined member. Many mappings are lossy, so
 * a value written out may not read back as the same member. Transducer reading combines two child
 * elements and may look up or create a transducer through the resolved IAudCore's transducer
 * manager. Convert reports parse failures through the error log and a message box.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using Common.Interfaces.Core.Aud;
using Common.Interfaces.Core.Hit;
using Common.Interfaces.Enums;
using Common.SuiteTools;
using Seldavex.MvvmTools.Services;
using AudStatus = Common.Interfaces.Enums.AudStatus;
using HitOutputType = Common.Interfaces.Core.Hit.HitOutputType;
using HitSignalType = Common.Interfaces.Core.Hit.HitSignalType;
using IAudCore = Common.Interfaces.Core.Aud.IAudCore;
using ITransducer = Common.Interfaces.Core.Aud.ITransducer;
using ITransducerManager = Common.Interfaces.Core.Aud.ITransducerManager;
using SignalType = Common.Interfaces.Enums.SignalType;
using TransducerSubType = Common.Interfaces.Enums.TransducerSubType;
using TransducerType = Common.Interfaces.Enums.TransducerType;
using XmlConvert = System.Xml.XmlConvert;

namespace NoahData
{
    /// <summary>
    /// Static holder for extension methods with no mutable state, only two constant fallback
    /// strings and three read-only lookup tables.
    /// </summary>
    public static class TypeConverter
    {
        /// <summary>
        /// Fallback text that many writers return for unmapped members and that several readers
        /// match when reading back.
        /// </summary>
        private const string s_Undefined = "Undefined";
        private const string s_Unknown = "Unknown";

        /// <summary>
        /// Unres is written as Unknown. Both NoResponse and NotMeasureable are written as
        /// NoResponse, and ToStatusAud reads that text back as NotMeasureable. Any member not
        /// listed throws ArgumentOutOfRangeException instead of falling back.
        /// </summary>
        public static string ToXml(this AudStatus status)
        {
            switch (status)
            {
                // A default label is only taken after every case label has been tried, wherever it
                // sits, so it catches unlisted values only.
                default: throw new ArgumentOutOfRangeException(nameof(status), status, null);
                case AudStatus.Unres: return s_Unknown;
                case AudStatus.Normal: return "Normal";
                case AudStatus.NoResponse: return "NoResponse";
                case AudStatus.NotMeasureable: return "NoResponse";
                case AudStatus.DidNotTest: return "DidNotTest";
                case AudStatus.CouldNotTest: return "CouldNotTest";
            }
        }
        /// <summary>
        /// Builds a code from the transducer's type plus the ear side. A null transducer or an
        /// Undefined type gives Unknown, and a type outside Undefined, Insert, Bone and Free
        /// throws. For example, Bone with Earside.Right gives BoneConductorRight, and Insert with
        /// sub-type IP and Earside.Left gives InsertPhoneLeft.
        /// </summary>
        public static string ToXml(this ITransducer transducer, Earside earside, bool ignoreSubType = false)
        {
            if (transducer == null)
                return s_Unknown;

            switch (transducer.Type)
            {
                default: throw new ArgumentOutOfRangeException(nameof(transducer), transducer, null);
                case TransducerType.Undefined: return s_Unknown;
                case TransducerType.Insert:
                    {
                        // An insert transducer is written as an insert phone only when its SubType
                        // is IP and ignoreSubType is false; every other insert transducer is
                        // written as an air conductor.
                        if (!ignoreSubType && transducer.SubType == TransducerSubType.IP)
                        {
                            switch (earside)
                            {
                                case Earside.Left: return "InsertPhoneLeft";
                                case Earside.Right: return "InsertPhoneRight";
                                case Earside.Binaural: return "InsertPhoneBinaural";
                            }
                        }
                        else
                        {
                            switch (earside)
                            {
                                case Earside.Left: return "AirConductorLeft";
                                case Earside.Right: return "AirConductorRight";
                                case Earside.Binaural: return "AirConductorBinaural";
                            }
                        }
                        // Reached when the ear side is not Left, Right or Binaural; control leaves
                        // the outer switch and ends at the final Unknown.
                        break;
                    }
                case TransducerType.Bone:
                    {
                        switch (earside)
                        {
                            case Earside.Left: return "BoneConductorLeft";
                            case Earside.Right: return "BoneConductorRight";
                            case Earside.Binaural: return "BoneConductorBinaural";
                        }
                        break;
                    }
                case TransducerType.Free:
                    {
                        switch (earside)
                        {
                            case Earside.Left: return "FreeFieldLeft";
                            case Earside.Right: return "FreeFieldRight";
                            case Earside.Binaural: return "FreeFieldBinaural";
                        }
                        break;
                    }

            }
            // Reached only when a known type meets an unmatched ear side.
            return s_Unknown;
        }
        /// <summary>
        /// Several signals share one code. Warble becomes WhiteNoise and Chirp becomes PinkNoise.
        /// FilteredSpeechNoise, SpeechIntelligibilityIndex, WideBand and UserDefined1 all become
        /// SpeechNoise, so the exact member cannot be recovered from the text. UserDefined2 gives
        /// Undefined, and unlisted members throw.
        /// </summary>
        public static string ToXmlHit(this HitSignalType signal)
        {
            switch (signal)
            {
                default: throw new ArgumentOutOfRangeException(nameof(signal), signal, null);
                case HitSignalType.Undefined: return s_Undefined;
                case HitSignalType.Tone: return "Tone";
                case HitSignalType.WhiteNoise: return "WhiteNoise";
                case HitSignalType.PinkNoise: return "PinkNoise";
                case HitSignalType.FilteredSpeechNoise: return "SpeechNoise";
                case HitSignalType.SpeechIntelligibilityIndex: return "SpeechNoise";
                case HitSignalType.Warble: return "WhiteNoise";
                case HitSignalType.Chirp: return "PinkNoise";
                case HitSignalType.WideBand: return "SpeechNoise";
                case HitSignalType.UserDefined1: return "SpeechNoise";
                case HitSignalType.UserDefined2: return s_Undefined;
                case HitSignalType.User2: return "User2";
                case HitSignalType.User3: return "User3";
            }
        }
        /// <summary>
        /// Writes audiometry signal codes, folding each masking and masker variant onto its base
        /// noise code. User4, User5 and User6 share AuxiliarySignal. NarrowNoise and
        /// NarrowNoiseMasking are written as PureTone, while NarrowSpectrum and its masking variant
        /// are written as NarrowBandNoise.
        /// </summary>
        public static string ToXml(this SignalType signal)
        {
            switch (signal)
            {
                case SignalType.Unknown: return s_Unknown;
                case SignalType.None: return "NoSignalApplied";
                case SignalType.Tone: return "PureTone";
                case SignalType.Warble: return "Warble";
                case SignalType.NarrowSpectrum: 
                case SignalType.NarrowSpectrumMasking: return "NarrowBandNoise";
                case SignalType.WhiteNoise: return "WhiteNoise";
                case SignalType.FilteredSpeechNoise: return "SpeechNoise";
                case SignalType.Microphone: return "Microphone";
                case SignalType.User4:
                case SignalType.User5:
                case SignalType.User6: return "AuxiliarySignal";
                case SignalType.WhiteNoiseMasking:
                case SignalType.WhiteNoiseMasker: return "WhiteNoise";
                case SignalType.PinkNoiseMasking:
                case SignalType.PinkNoiseMasker: return "PinkNoise";
                case SignalType.FilteredSpeechNoiseMasking:
                case SignalType.FilteredSpeechNoiseMasker:
                case SignalType.SpeechIntelligibilityIndexMasking:
                case SignalType.SpeechIntelligibilityIndexMasker: return "SpeechNoise";
                case SignalType.UserDefined1: return "User1";
                case SignalType.UserDefined2:
                case SignalType.User2: return "User2";
                case SignalType.NarrowNoise:
                case SignalType.NarrowNoiseMasking: return "PureTone";
                default:
                    // The test compares underlying enum values. Any value from
                    // UserDefinedWordList1 to UserDefinedWordList10, or from
                    // UserDefinedPhonemeList1 to UserDefinedPhonemeList10, inclusive, is written
                    // as User3. Any other unlisted value throws.
                    if ((signal < SignalType.UserDefinedWordList1 || signal > SignalType.UserDefinedWordList10) && (signal < SignalType.UserDefinedPhonemeList1 || signal > SignalType.UserDefinedPhonemeList10))
                        throw new ArgumentOutOfRangeException(nameof(signal), signal, null);
                    return "User3";
            }
        }
        /// <summary>
        /// Every member other than Unknown is written under its own enum name, which ToWordListType
        /// can parse back.
        /// </summary>
        public static string ToXml(this WordListType value)
        {
            if (value == WordListType.Unknown)
                return s_Unknown;
            return value.ToString();
        }
        /// <summary>
        /// A null element, the text Unknown, NoAuxiliaryParameter and text rejected by
        /// Enum.TryParse all give Unknown. The parse is case-sensitive and also accepts numeric
        /// text, so "2" yields the value 2 whether or not a member is named for it.
        /// </summary>
        public static WordListType ToWordListType(this XElement element)
        {
            if (element == null)
                return WordListType.Unknown;

            if (element.Value == s_Unknown || element.Value == "NoAuxiliaryParameter")
                return WordListType.Unknown;

            WordListType result;
            if (Enum.TryParse(element.Value, out result))
                return result;
            return WordListType.Unknown;
        }
        /// <summary>
        /// Chooses a transducer code from the transducer's Id in three stages. First it tries a
        /// case-insensitive match in NoahTransducers500, then, only when format is 502, one in
        /// NoahTransducers502, and finally the fixed switch. A list match returns the list's own
        /// spelling. For example, Id "tdh39" returns "TDH39" for any format, while "IP30" is
        /// returned as-is for 502 and otherwise falls to the switch default, User1.
        /// </summary>
        public static string ToXml(this ITransducer transducer, int? format)
        {
            string noahId = NoahTransducers500.FirstOrDefault(s => s.Equals(transducer.Id, StringComparison.InvariantCultureIgnoreCase));
            if (!string.IsNullOrEmpty(noahId))
                return noahId;

            if (format == 502)
            {
                noahId = NoahTransducers502.FirstOrDefault(s => s.Equals(transducer.Id, StringComparison.InvariantCultureIgnoreCase));
                if (!string.IsNullOrEmpty(noahId))
                    return noahId;
            }

            // Unlike the list lookups, this switch is an exact, case-sensitive match on Id.
            switch (transducer.Id)
            {
                // An empty Id or the text Unknown gives Unknown, and any unlisted Id gives User1.
                default: return "User1";
                case s_Unknown:
                case "": return s_Unknown;
                case "BC71": return "B71";
                // BC81 is not in either list, so it reaches this case: with format 502 it becomes
                // B81, otherwise B71.
                case "BC81": return format == 502 ? "B81" : "B71";
                case "DD65v2A" : return format == 502 ? "DD65" : "User1";
                // For format 502 the earlier NoahTransducers502 lookup has already returned
                // HDA280, so only other formats reach this case and write User2.
                case "HDA280": 
                case "HDA300": return "User2";
            }
        }
        /// <summary>
        /// Codes accepted for every format. The method returns the matching entry, so output casing
        /// follows these strings.
        /// </summary>
        private static readonly string[] NoahTransducers500 =
        {
            "TDH39",
            "HDA200",
            "EARTONE3A",
            "DT48",
            "TDH49",
            "B71",
            "B72",
            "Beoton",
            "Holmberg"
        };
        /// <summary>
        /// Codes accepted only when format is 502.
        /// </summary>
        private static readonly string[] NoahTransducers502 =
        {
            "EARTONE5A",
            "Eartone3A-ABR",
            "TDH50",
            "IP30",
            "DD45",
            "B81",
            "DD65",
            "HDA280",
            "Holmco_PD81",
            "Holmco_PD95"
        };
        /// <summary>
        /// Unmapped test ids fall back to Undefined instead of throwing, including FreqInOut, which
        /// ToElmentName does map. DualMemoryAidedResponse is written as User1.
        /// </summary>
        public static string ToMeasurementId(this TestId testId)
        {
            switch (testId)
            {
                default: return s_Undefined;
                case TestId.Unknown: return s_Undefined;
                case TestId.Audiogram: return "Audiometry";
                case TestId.RESUnaided: return "UnaidedResponse";
                case TestId.RESOccluded: return "OccludedResponse";
                case TestId.RESICSpeech: return "InsertionResponseCompensated";
                case TestId.RESAidedHL: return "AidedResponse";
                case TestId.OCCLUSION: return "OcclusionEffect";
                case TestId.RECD: return "RealEarToCouplerDifference";
                case TestId.DualMemoryAidedResponse: return "User1";
                case TestId.SAT: return "XSPL90";
                case TestId.FOG: return "FullOnGain";
                case TestId.FreqResponse: return "FrequencyResponse";
                case TestId.BatteryCurrent: return "BatteryCurrent";
                case TestId.IMD: return "IntermodulationDistortion";
                case TestId.EIN: return "EquivalentInputNoise";
                case TestId.ATAK: return "AttackRecovery";
                case TestId.InductionCoil: return "InductionCoil";
            }
        }
        /// <summary>
        /// Unlike ToMeasurementId, this throws for unlisted ids such as Unknown or Audiogram, so
        /// callers must pass only test ids that have their own element. RESAidedHL and
        /// DualMemoryAidedResponse share RealEarAidedResponse.
        /// </summary>
        public static string ToElmentName(this TestId testId)
        {
            switch (testId)
            {
                default: throw new ArgumentOutOfRangeException(nameof(testId), testId, null);
                case TestId.RESUnaided: return "RealEarUnaidedResponse";
                case TestId.RESOccluded: return "RealEarOccludedResponse";
                case TestId.RESAidedHL:
                case TestId.DualMemoryAidedResponse:
                    return "RealEarAidedResponse";
                case TestId.RESICSpeech: return "RealEarInsertionResponse";
                case TestId.OCCLUSION: return "OcclusionMeasurement";
                case TestId.RECD: return "RealEarCoupler";
                case TestId.SAT: return "SaturationResponse";
                case TestId.FOG: return "FullOnGain";
                case TestId.FreqResponse: return "FrequencyResponse";
                case TestId.BatteryCurrent: return "BatteryMeasurement";
                case TestId.IMD: return "SecondThirdHarmonicDistortion";
                case TestId.EIN: return "EquivalentInputNoiseMeasurement";
                case TestId.ATAK: return "AttackRecoverCurve";
                case TestId.FreqInOut: return "InputOutput";
                case TestId.InductionCoil: return "InductionCoil";
            }
        }
        /// <summary>
        /// Writes REM signal codes. Tone, Warble and NarrowNoise all become Tone. UserDefined1 and
        /// User2 both give User1, while UserDefined2 gives User2. None and Microphone give
        /// Undefined, which ToSignalRem reads back as Microphone.
        /// </summary>
        public static string ToXmlRem(this SignalType signal)
        {
            switch (signal)
            {
                case SignalType.Unknown: return s_Undefined;
                case SignalType.Tone:
                case SignalType.Warble:
                case SignalType.NarrowNoise: return "Tone";
                case SignalType.WhiteNoise:
                case SignalType.WhiteNoiseMasking: return "WhiteNoise";
                case SignalType.PinkNoise:
                case SignalType.PinkNoiseMasking: return "PinkNoise";
                case SignalType.FilteredSpeechNoise:
                case SignalType.FilteredSpeechNoiseMasking: return "SpeechNoise";
                case SignalType.SpeechIntelligibilityIndex:
                case SignalType.SpeechIntelligibilityIndexMasking: return "SpeechNoise";
                case SignalType.UserDefined1: return "User1";
                case SignalType.User2: return "User1";
                case SignalType.UserDefined2: return "User2";
                case SignalType.None:
                case SignalType.Microphone: return s_Undefined;
                case SignalType.User3: return "User3";
                // UserDefinedRainbow and UserDefinedRecording break out of the switch to the
                // shared User3 result.
                case SignalType.UserDefinedRainbow: break;
                case SignalType.UserDefinedRecording: break;
                default:
                    // Word-list and phoneme-list values, compared by underlying value as in ToXml,
                    // also break out to User3. Every other unlisted value throws.
                    if ((signal < SignalType.UserDefinedWordList1 || signal > SignalType.UserDefinedWordList10) &&
                        (signal < SignalType.UserDefinedPhonemeList1 || signal > SignalType.UserDefinedPhonemeList10))
                        throw new ArgumentOutOfRangeException(nameof(signal), signal, null);
                    break;
            }
            // Shared result for every case that breaks out of the switch.
            return "User3";
        }

        /// <summary>
        /// Each of the four listed outputs is written under its own name, which ToOutputRem maps
        /// back to the same member. Anything else, including Unknown, becomes Undefined.
        /// </summary>
        public static string ToXml(this RemOutputType output)
        {
            switch (output)
            {
                default: return s_Undefined;
                case RemOutputType.FreeField: return "FreeField";
                case RemOutputType.InternalBox: return "InternalBox";
                case RemOutputType.InternalBoxCoil: return "InternalBoxCoil";
                case RemOutputType.AirConduction: return "AirConduction";
            }
        }
        /// <summary>
        /// InternalBoxInductionCoil is shortened to InternalBoxCoil, which ToOutputHit maps back.
        /// Every other value becomes Undefined.
        /// </summary>
        public static string ToXml(this HitOutputType output)
        {
            switch (output)
            {
                default: return s_Undefined;
                case HitOutputType.InternalBox: return "InternalBox";
                case HitOutputType.InternalBoxInductionCoil: return "InternalBoxCoil";
            }
        }
        /// <summary>
        /// Parses element text with XmlConvert, which reads culture-independent XML number syntax.
        /// A null element or empty text returns defaultValue, and so does any T other than int,
        /// int?, double and double?, without parsing. A failed parse is logged and shown to the
        /// user, and then defaultValue is returned.
        /// </summary>
        public static T Convert<T>(this XElement element, T defaultValue = default(T))
        {
            try
            {
                if (string.IsNullOrEmpty(element?.Value))
                    return defaultValue;

                // For int the text is read as a double and truncated toward zero, so "12.7" gives
                // 12 and "-3.9" gives -3. The cast through object is needed because T is generic,
                // and it unboxes correctly because the runtime type matches T.
                if (typeof(T) == typeof(int))
                    return (T) (object) (int) XmlConvert.ToDouble(element.Value);
                // For int? the text must be a whole number: "12.7" throws inside XmlConvert and
                // ends in the catch, returning defaultValue.
                if (typeof(T) == typeof(int?))
                    return (T) (object) XmlConvert.ToInt32(element.Value);
                if (typeof(T) == typeof(double) || typeof(T) == typeof(double?))
                    return (T) (object) XmlConvert.ToDouble(element.Value);
            }
            catch (Exception e)
            {
                // The full exception is logged first, then the message box shows the short message
                // together with the offending text.
                ErrorLogger.LogWithTime("Error", e.ToString());
                SuiteProps.ErrorMessageBox(e.Message + "\n" + element.Value);
            }
            return defaultValue;
        }
        /// <summary>
        /// Reads audiometry signal codes. NarrowBandNoise is the only code whose result depends on
        /// isMasking. AuxiliarySignal reads as User5, and User1 to User3 all read as
        /// UserDefinedWordList1. Writing with ToXml and reading back here therefore changes, for
        /// example, User4 to User5.
        /// </summary>
        public static SignalType ToSignalAud(this XElement element, bool isMasking = false)
        {
            if (element == null)
                return SignalType.Unknown;
            switch (element.Value)
            {
                // Unrecognised text shares this label with Unknown and NoSignalApplied, so all
                // three give Unknown.
                default:
                case s_Unknown:
                case "NoSignalApplied": return SignalType.Unknown;
                case "PureTone": return SignalType.Tone;
                case "Warble": return SignalType.Warble;
                case "NarrowBandNoise": return isMasking ? SignalType.NarrowSpectrumMasking : SignalType.NarrowSpectrum;
                case "SpeechNoise": return SignalType.FilteredSpeechNoise;
                case "WhiteNoise": return SignalType.WhiteNoise;
                case "Microphone": return SignalType.Microphone;
                case "AuxiliarySignal": return SignalType.User5; 
                case "PinkNoise": return SignalType.PinkNoise;
                case "User1":
                case "User2":
                case "User3": return SignalType.UserDefinedWordList1;
            }
        }
        /// <summary>
        /// True only for the exact, case-sensitive text PulsedPresentation; a null element or any
        /// other text means not pulsed.
        /// </summary>
        public static bool ToIsPulsed(this XElement element)
        {
            return element != null && element.Value == "PulsedPresentation";
        }
        /// <summary>
        /// Only the exact texts HL and SPL are recognised; a null element or anything else gives
        /// Unknown.
        /// </summary>
        public static AudioMode ToAudioMode(this XElement element)
        {
            if (element == null)
                return AudioMode.Unknown;
            switch (element.Value)
            {
                default: return AudioMode.Unknown;
                case "HL": return AudioMode.HL;
                case "SPL" : return AudioMode.SPL;
            }
        }
        /// <summary>
        /// Reads REM signal codes. Both the text Undefined and OwnVoice map to Microphone, while a
        /// null element or unmatched text gives Unknown. ISTS gives UserDefined1, and ISTS-MPO
        /// gives UserDefined.
        /// </summary>
        public static SignalType ToSignalRem(this XElement element)
        {
            if (element == null)
                return SignalType.Unknown;
            switch (element.Value)
            {
                default: return SignalType.Unknown;
                case s_Undefined: return SignalType.Microphone;
                case "Tone" : return SignalType.Tone;
                case "Warble" : return SignalType.Warble;
                case "NarrNoise" : return SignalType.NarrowSpectrum;
                case "WhiteNoise" : return SignalType.WhiteNoise;
                case "PinkNoise" : return SignalType.PinkNoise;
                case "SpeechNoise" : return SignalType.FilteredSpeechNoise;
                case "SpeechNoiseILTASS" : return SignalType.SpeechIntelligibilityIndex;
                case "ISTS": return SignalType.UserDefined1;
                case "ISTS-MPO" : return SignalType.UserDefined;
                case "OwnVoice" : return SignalType.Microphone;
                case "RainbowPassage" : return SignalType.Rainbow;
                // All nine Icra codes collapse onto User1, so the specific noise is not kept.
                case "IcraUrgnmn":
                case "IcraUrgnml":
                case "IcraUrgnmr":
                case "Icra3bsmnfn":
                case "Icra3bsmnmn":
                case "Icra6pbl":
                case "Icra6pbn" :
                case "Icra6pbr" :
                case "Icra2pb1f1mn": return SignalType.User1;
            }
        }
        /// <summary>
        /// Accepts several aliases per output. ExternalBox counts as InternalBox, FF and Speaker
        /// count as FreeField, and AC counts as AirConduction. ExternalBoxCoil, InductionCoil and
        /// FreeFieldInductionCoil count as InternalBoxCoil.
        /// </summary>
        public static RemOutputType ToOutputRem(this XElement element)
        {
            if (element == null)
                return RemOutputType.Unknown;
            switch (element.Value)
            {
                default :       return RemOutputType.Unknown;
                case "InternalBox":
                case "ExternalBox": return RemOutputType.InternalBox;
                case "FreeField": 
                case "FF": 
                case "Speaker": return RemOutputType.FreeField;
                case "InternalBoxCoil": 
                case "ExternalBoxCoil":
                case "InductionCoil":
                case "FreeFieldInductionCoil" : return RemOutputType.InternalBoxCoil;
                case "AC":
                case "AirConduction": return RemOutputType.AirConduction;
            }
        }
        /// <summary>
        /// Recognises InternalBox and four coil spellings. ExternalBox, FreeField, a null element
        /// and any other text give Undefined.
        /// </summary>
        public static HitOutputType ToOutputHit(this XElement element)
        {
            if (element == null)
                return HitOutputType.Undefined;
            switch (element.Value)
            {
                default: return HitOutputType.Undefined;
                case "InternalBox": return HitOutputType.InternalBox;
                case "InternalBoxCoil": 
                case "ExternalBoxCoil":
                case "InductionCoil":
                case "FreeFieldInductionCoil" : return HitOutputType.InternalBoxInductionCoil;

            }
        }
        /// <summary>
        /// Reads the ear-side transducer code written by ToXml(ITransducer, Earside), plus short
        /// AC, BC and FF aliases, and keeps only the conduction path. Insert phones count as AC.
        /// The User codes, a null element and unmatched text give Undefined.
        /// </summary>
        public static OutputType ToOutputAud(this XElement element)
        {
            if (element == null)
                return OutputType.Undefined;
            switch (element.Value)
            {
                default: return OutputType.Undefined;
                case "AirConductorLeft":
                case "AirConductorRight":
                case "AirConductorBinaural":
                case "ACLeft":
                case "ACRight":
                case "ACBinaural":
                    return OutputType.AC;
                case "BoneConductorLeft":
                case "BCLeft":
                case "BCRight":
                case "BCBinaural":
                case "BoneConductorRight":
                case "BoneConductorBinaural":
                    return OutputType.BC;
                case "FreeFieldBinaural":
                case "FFLeft":
                case "FFRight":
                case "FFBinaural":
                case "FreeFieldLeft":
                case "FreeFieldRight":
                    return OutputType.FF;
                case "InsertPhoneRight":
                case "InsertPhoneLeft":
                case "InsertPhoneBinaural":
                    return OutputType.AC;
                case "User1":
                case "User2":
                case "User3": return OutputType.Undefined;
            }
        }
        /// <summary>
        /// Takes the ear side from the same transducer code. Only the long spellings are matched,
        /// so a short alias such as ACLeft, which ToOutputAud accepts, gives Undefined here.
        /// </summary>
        public static Earside ToEarside(this XElement element)
        {
            if (element == null)
                return Earside.Undefined;
            switch (element.Value)
            {
                default: return Earside.Undefined;
                case s_Unknown: return Earside.Undefined;
                case "AirConductorLeft": return Earside.Left;
                case "BoneConductorLeft":
                case "FreeFieldLeft" :
                case "InsertPhoneLeft": return Earside.Left;
                case "InsertPhoneRight" :
                case "AirConductorRight": return Earside.Right;
                case "BoneConductorRight":
                case "FreeFieldRight" : return Earside.Right;
                case "FreeFieldBinaural" :
                case "AirConductorBinaural":
                case "BoneConductorBinaural":
                case "InsertPhoneBinaural": return Earside.Binaural;
                case "User1" :
                case "User2" :
                case "User3" : return Earside.Undefined;
            }
        }
        /// <summary>
        /// Unlike the other readers, this switches on the element's local name rather than its
        /// text, so a namespace on the element does not affect the result. The uncomfortable-level
        /// and most-comfortable-level elements give UCL and MCL whether or not they carry the
        /// Speech prefix.
        /// </summary>
        public static ThresholdType ToThresholdType(this XElement element)
        {
            if (element == null)
                return ThresholdType.Unknown;
            switch (element.Name.LocalName)
            {
                default: return ThresholdType.Unknown;
                case "ToneThresholdAudiogram":
                case "SpeechDiscriminationAudiogram" : return ThresholdType.DB_HL;
                case "SpeechUncomfortableLevel":
                case "UncomfortableLevel" : return ThresholdType.UCL;
                case "SpeechMostComfortableLevel":
                case "MostComfortableLevel" : return ThresholdType.MCL;
            }
        }
       
        
        /// <summary>
        /// AlwaysResponse reads as Normal, NoResponse as NotMeasureable and NotMeasurable as
        /// CouldNotTest. Unknown, the User codes, a null element and unmatched text give Unres.
        /// </summary>
        public static AudStatus ToStatusAud(this XElement element)
        {
            if (element == null)
                return AudStatus.Unres;

            switch (element.Value)
            {
                default: return AudStatus.Unres;
                case s_Unknown: return AudStatus.Unres;
                case "Normal" : return AudStatus.Normal;
                case "AlwaysResponse" : return AudStatus.Normal;
                case "NoResponse": return AudStatus.NotMeasureable;
                case "NotMeasurable": return AudStatus.CouldNotTest;
                case "DidNotTest": return AudStatus.DidNotTest;
                case "CouldNotTest": return AudStatus.CouldNotTest;
                case "User1" :
                case "User2" :
                case "User3" : return AudStatus.Unres;
            }
        }
        /// <summary>
        /// Looks up or creates a transducer in the manager of the IAudCore resolved on each call.
        /// With no name it returns the first transducer matching both type and subType, or null if
        /// there is none, and never creates one. With a name it asks the manager by that name and
        /// retries B71 and B72 as BC71 and B81 as BC81.
        /// </summary>
        private static ITransducer FindTransducerByNoahId(string noahName, TransducerType type, TransducerSubType subType)
        {
            ITransducerManager manager = SeldavexServiceProvider.Resolve<IAudCore>().TransducerManager;
            if (string.IsNullOrEmpty(noahName))
            {
                return manager.Transducers.FirstOrDefault(n => n.Type == type && n.SubType == subType);
            }
            ITransducer transducer = manager.FindTransducer(noahName);
            if (transducer == null)
            {
                switch (noahName)
                {
                    case "B71" :
                    case "B72" :
                        transducer = manager.FindTransducer("BC71");
                        break;
                    case "B81" :
                        transducer = manager.FindTransducer("BC81");
                        break;
                }
            }
            if (transducer != null)
                return transducer;

            // When nothing is found, the new transducer's name comes from the resource string for
            // the sub-type if it is IP, and for the type otherwise. Boxing both to object lets one
            // call take either enum.
            string name = SuiteProps.ResourceEnumString(subType == TransducerSubType.IP ? subType : (object) type, true);
            // An Undefined type is replaced by Insert when the transducer is created, while the
            // sub-type is passed through unchanged.
            return manager.CreateTransducer(name, type == TransducerType.Undefined ? TransducerType.Insert : type, subType);
        }
        /// <summary>
        /// Reads two child elements picked by isMasking: the transducer name, and the signal-output
        /// code from which type and sub-type are derived. For example, an output of InsertPhoneLeft
        /// with no name element gives Insert with IP, and returns the first such transducer the
        /// manager holds.
        /// </summary>
        public static ITransducer ToTransducer(this XElement element, bool isMasking)
        {
            XElement noahTransducer = element.NoahAudElement(isMasking ? "MaskingTransducerType" : "StimulusTransducerType");
            XElement noahSignalOutput = element.NoahAudElement(isMasking ? "MaskingSignalOutput" : "StimulusSignalOutput");

            var type = noahSignalOutput.ToTransducerType();
            var subType = noahSignalOutput.ToTransducerSubType();

            return FindTransducerByNoahId(noahTransducer?.Value, type, subType);
        }
        /// <summary>
        /// Air-conductor and insert-phone codes both map to Insert, and ToTransducerSubType tells
        /// them apart. A null element or any other text gives Undefined.
        /// </summary>
        public static TransducerType ToTransducerType(this XElement element)
        {
            switch (element?.Value)
            {
                default : return TransducerType.Undefined;
                case "AirConductorLeft":
                case   "InsertPhoneRight":
                case   "AirConductorRight":
                case   "AirConductorBinaural":
                case   "InsertPhoneLeft":
                case   "InsertPhoneBinaural": return TransducerType.Insert;
                case "BoneConductorLeft":
                case   "BoneConductorRight":
                case   "BoneConductorBinaural": return TransducerType.Bone;
                case "FreeFieldBinaural":
                case   "FreeFieldLeft":
                case   "FreeFieldRight" : return TransducerType.Free;
            }
        }

        /// <summary>
        /// Only air-conductor (AC) and insert-phone (IP) codes carry a sub-type. Bone, free-field,
        /// a null element and unmatched text give Unknown, which FindTransducerByNoahId then
        /// compares against.
        /// </summary>
        public static TransducerSubType ToTransducerSubType(this XElement element)
        {
            switch (element?.Value)
            {
                default: return TransducerSubType.Unknown;
                case "AirConductorLeft":
                case "AirConductorRight":
                case "AirConductorBinaural": return TransducerSubType.AC;
                case "InsertPhoneLeft":
                case "InsertPhoneRight":
                case "InsertPhoneBinaural": return TransducerSubType.IP;
            }
        }
        /// <summary>
        /// True for any text other than UnAided and Unknown, including empty text; only a null
        /// element or those two texts give false.
        /// </summary>
        public static bool ToAided(this XElement element)
        {
            return element != null && element.Value != "UnAided" && element.Value != s_Unknown;
        }

        /// <summary>
        /// Converts a bands-per-octave count to its resolution name. Only 3, 6, 12 and 24 are
        /// named, so a value such as 0 or 1 gives Undefined.
        /// </summary>
        public static string ToNoahBandPerOctave(this int bandsPerOctave)
        {
            switch (bandsPerOctave)
            {
                default: return s_Undefined;
                case 3: return "OneThirdOctave";
                case 6: return "OneSixthOctave";
                case 12: return "OneTwelfthOctave";
                case 24: return "OneTwentyFourthOctave";
            }
        }
        /// <summary>
        /// MultiTone, LowPassNoise and HighPassNoise keep their names, Tone becomes PureTone and
        /// Noise becomes NarrowBandNoise. Any other member falls back to PureTone.
        /// </summary>
        public static string ToXml(this ImpSignalType type)
        {
            switch (type)
            {
                case ImpSignalType.Tone: return "PureTone";
                case ImpSignalType.MultiTone: return "MultiTone";
                case ImpSignalType.Noise: return "NarrowBandNoise";
                case ImpSignalType.LowPassNoise: return "LowPassNoise";
                case ImpSignalType.HighPassNoise: return "HighPassNoise";
                default: return "PureTone";
            }
        }
        /// <summary>
        /// Anything other than Contra, including Unknown, is written as Ipsilateral.
        /// </summary>
        public static string ToXml(this ImpOutputType type)
        {
            switch (type)
            {
                case ImpOutputType.Ipsi: return "Ipsilateral";
                case ImpOutputType.Contra: return "Contralateral";
                default: return "Ipsilateral";
            }
        }
        /// <summary>
        /// B1 and B2 are written as plain B, so ToImpTympResultType reads them back as B. Unlisted
        /// members such as Undetermined return null, so callers must cope with a null string.
        /// </summary>
        public static string ToXml(this TympResultType type)
        {
            switch (type)
            {
                case TympResultType.A: return "A";
                case TympResultType.AD: return "AD";
                case TympResultType.AS: return "AS";
                case TympResultType.B: 
                case TympResultType.B1:
                case TympResultType.B2:
                    return "B";
                case TympResultType.C: return "C";
                case TympResultType.D: return "D";
                case TympResultType.E: return "E";
            }
            return null;
        }
        /// <summary>
        /// Parses the text as an ImpSignalType name using case-sensitive Enum.TryParse, which also
        /// accepts numeric text. A null element or rejected text gives Unknown.
        /// </summary>
        public static ImpSignalType ToImpSignalType(this XElement value)
        {
            if (value == null)
                return ImpSignalType.Unknown;
            ImpSignalType result;
            if (Enum.TryParse(value.Value, out result))
                return result;
            return ImpSignalType.Unknown;
        }

        /// <summary>
        /// Maps the two names written by ToXml(ImpOutputType) back to their members. Unlike that
        /// method, it returns Unknown for other text instead of assuming ipsilateral.
        /// </summary>
        public static ImpOutputType ToImpOutputType(this XElement value)
        {
            if (value == null)
                return ImpOutputType.Unknown;
            switch (value.Value)
            {
                case "Ipsilateral" : return ImpOutputType.Ipsi;
                case "Contralateral" : return ImpOutputType.Contra;
                default: return ImpOutputType.Unknown;
            }
        }

        /// <summary>
        /// The match is exact and case-sensitive, so lowercase letters, other text and a null
        /// element give Undetermined.
        /// </summary>
        public static TympResultType ToImpTympResultType(this XElement value)
        {
            if (value == null)
                return TympResultType.Undetermined;
            switch (value.Value)
            {
                case "A" : return TympResultType.A;
                case "AD" : return TympResultType.AD;
                case "AS" : return TympResultType.AS;
                case "B": return TympResultType.B;
                case "C": return TympResultType.C;
                case "D": return TympResultType.D;
                case "E": return TympResultType.E;
                default: return TympResultType.Undetermined;
            }
        }
        /// <summary>
        /// Rounds with Math.Round using MidpointRounding.AwayFromZero, then formats with exactly
        /// fractionDigits decimals in the invariant culture, so the separator is always a dot. For
        /// example, 2.25 with one digit gives "2.3", -2.25 gives "-2.3", and 3 with two digits
        /// gives "3.00". A negative digit count throws when the format string is built, and a count
        /// above 15 throws in Math.Round.
        /// </summary>
        public static string DoubleToString(double v, int fractionDigits = 1)
        {
            string format = fractionDigits == 0 ? "0" : "0." + new string('0', fractionDigits);

            v = Math.Round(v, fractionDigits, MidpointRounding.AwayFromZero);
            return v.ToString(format,
                CultureInfo.InvariantCulture);
        }
        /// <summary>
        /// One code per known prescription. The table serves both ToXml and the reverse search in
        /// ToFittingPrescriptionType, and the reverse search takes the first entry whose code
        /// matches.
        /// </summary>
        private static readonly Dictionary<FittingPrescriptionType, string> FittingRules = new Dictionary<FittingPrescriptionType, string>
        {
            {FittingPrescriptionType.NALNL2_POGO, "POGO"},
            {FittingPrescriptionType.POGOII, "POGOII"},
            {FittingPrescriptionType.NAL_R7, "NAL"},
            {FittingPrescriptionType.NAL_RP, "NALProf"},
            {FittingPrescriptionType.DSL_50_65, "DSL"},
            {FittingPrescriptionType.BERGER, "Berger"},
            {FittingPrescriptionType.HALF_GAIN, "HalfGain"},
            {FittingPrescriptionType.THIRD_GAIN, "ThirdGain"}
        };
        /// <summary>
        /// Prescriptions without an entry, including NAL, are written as User1.
        /// </summary>
        public static string ToXml(this FittingPrescriptionType rule)
        {
            string pres;
            return FittingRules.TryGetValue(rule, out pres) ? pres : "User1";
        }
        /// <summary>
        /// Resolves a prescription in three steps: a case-insensitive search of the FittingRules
        /// codes for rule, then a case-insensitive Enum.TryParse of ruleName, then NAL. For
        /// example, rule "halfgain" gives HALF_GAIN, rule "User1" with ruleName "dsl_50_65" gives
        /// DSL_50_65, and two unmatched inputs give NAL.
        /// </summary>
        public static FittingPrescriptionType ToFittingPrescriptionType(this string rule, string ruleName)
        {
            var fittingTypeOld = FittingRules.FirstOrDefault(p => p.Value.Equals(rule, StringComparison.InvariantCultureIgnoreCase));
            // When nothing matches, FirstOrDefault on the dictionary returns a default pair whose
            // Value is null, so a null Value means no match.
            if (fittingTypeOld.Value != null)
                return fittingTypeOld.Key;

            FittingPrescriptionType fitting;
            // Enum.TryParse also accepts numeric text here, so a ruleName such as "3" yields the
            // value 3.
            if (!string.IsNullOrEmpty(ruleName) &&  Enum.TryParse(ruleName, true, out fitting))
                return fitting;
            return FittingPrescriptionType.NAL;
        }
        // Fraction string conversion with control over the number of fractional digits
        public static string ToFractionString(this double v, int fractionDigits = 1)
        {
            return DoubleToString(v, fractionDigits);
        }
        /// <summary>
        /// A null value is formatted as 0, for example "0.0" with the default one digit.
        /// </summary>
        public static string ToFractionString(this double? v, int fractionDigits = 1)
        {
            return DoubleToString(v.GetValueOrDefault(), fractionDigits);
        }

        /// <summary>
        /// The int is widened to double before formatting, so 5 gives "5.0" by default.
        /// </summary>
        public static string ToFractionString(this int v, int fractionDigits = 1)
        {
            return DoubleToString(v, fractionDigits);
        }
        /// <summary>
        /// A null value is formatted as 0, like the double? overload.
        /// </summary>
        public static string ToFractionString(this int? v, int fractionDigits = 1)
        {
            return DoubleToString(v.GetValueOrDefault(), fractionDigits);
        }
    }
}
