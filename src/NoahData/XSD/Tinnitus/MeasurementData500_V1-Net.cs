/*
 * Defines the classes that XmlSerializer maps to and from a TinnitusMeasurementData document in
 * the Tinnitus 500 namespace. The root carries notes, equipment and four repeated measurement
 * kinds: pitch matches, loudness matches, minimum masking levels and residual inhibition results.
 * Each measurement pairs its own MeasurementConditions_Type, describing stimulus and masking
 * signals and transducers, with a point holding frequencies and Intensity_Type arrays. Every
 * property reads and writes a private backing field with no checks, so values are stored exactly
 * as assigned. Nullable value-type members have no Specified companions, so a null one is written
 * as an element marked xsi:nil rather than left out.
 */
namespace NoahData.XSD.Tinnitus
{
    /// <summary>
    /// XmlRoot gives no element name, so the root element takes the class name
    /// TinnitusMeasurementData. Serializable marks the type for runtime serialization, which works
    /// on the private fields, independently of the XML attributes.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = "http://www.himsa.com/measurement/Tinnitus/500")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace = "http://www.himsa.com/measurement/Tinnitus/500", IsNullable = false)]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class TinnitusMeasurementData
    {
        /// <summary>
        /// XML namespaces compare exactly, including case, so this lowercase measurement segment
        /// must match the attributes on every class here and in any document read; it differs in
        /// case from the Measurement segment used by the admittance classes.
        /// </summary>
        public const string c_Namespace = "http://www.himsa.com/measurement/Tinnitus/500";

        /// <summary>
        /// Each backing field starts null: a null single object is left out of the XML and a null
        /// array writes no elements.
        /// </summary>
        private TinnitusMeasurementNotes_Type tinnitusMeasurementNotesField;

        private MeasurementEquipment_Type tinnitusMeasurementEquipmentField;

        private TinnitusPitchMatch_Type[] tinnitusPitchMatchField;

        private TinnitusLoudnessMatch_Type[] tinnitusLoudnessMatchField;

        private MinimumMaskingLevel_Type[] minimumMaskingLevelField;

        private ResidualInhibition_Type[] residualInhibitionField;

        /// <summary>
        /// Kept as a string although the attribute is declared with the XML Schema integer type;
        /// the setter stores any string unchanged.
        /// </summary>
        private string versionField;

        public TinnitusMeasurementData()
        {
            // A fresh instance reports version 500; reading a document with a Version attribute
            // replaces it, and a document without one leaves 500.
            versionField = "500";
        }

        /// <summary>
        /// Notes and equipment carry no XML attributes, so each becomes a single child element
        /// named after its property.
        /// </summary>
        public TinnitusMeasurementNotes_Type TinnitusMeasurementNotes
        {
            get
            {
                return tinnitusMeasurementNotesField;
            }
            set
            {
                tinnitusMeasurementNotesField = value;
            }
        }

        public MeasurementEquipment_Type TinnitusMeasurementEquipment
        {
            get
            {
                return tinnitusMeasurementEquipmentField;
            }
            set
            {
                tinnitusMeasurementEquipmentField = value;
            }
        }

        /// <summary>
        /// Each array is flattened: every entry becomes its own element named after the property
        /// directly under the root, so two pitch matches give two sibling TinnitusPitchMatch
        /// elements.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("TinnitusPitchMatch")]
        public TinnitusPitchMatch_Type[] TinnitusPitchMatch
        {
            get
            {
                return tinnitusPitchMatchField;
            }
            set
            {
                tinnitusPitchMatchField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute("TinnitusLoudnessMatch")]
        public TinnitusLoudnessMatch_Type[] TinnitusLoudnessMatch
        {
            get
            {
                return tinnitusLoudnessMatchField;
            }
            set
            {
                tinnitusLoudnessMatchField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute("MinimumMaskingLevel")]
        public MinimumMaskingLevel_Type[] MinimumMaskingLevel
        {
            get
            {
                return minimumMaskingLevelField;
            }
            set
            {
                minimumMaskingLevelField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute("ResidualInhibition")]
        public ResidualInhibition_Type[] ResidualInhibition
        {
            get
            {
                return residualInhibitionField;
            }
            set
            {
                residualInhibitionField = value;
            }
        }

        /// <summary>
        /// Written as the Version attribute of the root element rather than as a child element.
        /// </summary>
        [System.Xml.Serialization.XmlAttributeAttribute(DataType = "integer")]
        public string Version
        {
            get
            {
                return versionField;
            }
            set
            {
                versionField = value;
            }
        }
    }

    /// <summary>
    /// Both enums are nullable, and OtherMeasurementNotes is free text that is left out while null.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://www.himsa.com/measurement/Tinnitus/500")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class TinnitusMeasurementNotes_Type
    {
        /// <summary>
        /// Nullable without a Specified companion, so an unset location is written as an element
        /// with xsi:nil rather than omitted.
        /// </summary>
        private TinnitusPerceptionLocation_Type? tinnitusPerceptionLocationField;

        private TinnitusTemporalCharacteristic_Type? tinnitusTemporalCharacteristicField;

        private string otherMeasurementNotesField;

        public TinnitusPerceptionLocation_Type? TinnitusPerceptionLocation
        {
            get
            {
                return tinnitusPerceptionLocationField;
            }
            set
            {
                tinnitusPerceptionLocationField = value;
            }
        }

        public TinnitusTemporalCharacteristic_Type? TinnitusTemporalCharacteristic
        {
            get
            {
                return tinnitusTemporalCharacteristicField;
            }
            set
            {
                tinnitusTemporalCharacteristicField = value;
            }
        }

        public string OtherMeasurementNotes
        {
            get
            {
                return otherMeasurementNotesField;
            }
            set
            {
                otherMeasurementNotesField = value;
            }
        }
    }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://www.himsa.com/measurement/Tinnitus/500")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class MeasurementEquipment_Type
    {
        private string audiometerMakeModelField;

        private string audiometerSerialNumberField;

        /// <summary>
        /// Unlike TympanometerLastCalibration in the admittance notes, this has no ShouldSerialize
        /// method, so a null date is written as an xsi:nil element.
        /// </summary>
        private System.Nullable<System.DateTime> audiometerLastCalibrationDateField;

        public string AudiometerMakeModel
        {
            get
            {
                return audiometerMakeModelField;
            }
            set
            {
                audiometerMakeModelField = value;
            }
        }

        public string AudiometerSerialNumber
        {
            get
            {
                return audiometerSerialNumberField;
            }
            set
            {
                audiometerSerialNumberField = value;
            }
        }

        public System.Nullable<System.DateTime> AudiometerLastCalibrationDate
        {
            get
            {
                return audiometerLastCalibrationDateField;
            }
            set
            {
                audiometerLastCalibrationDateField = value;
            }
        }
    }

    /// <summary>
    /// One pitch match: its conditions, the frequency point that was matched, and an optional
    /// success value. The point is a MeasurementFrequencyPoint_Type, whereas the loudness, masking
    /// and inhibition results use MeasurementIntensityPoint_Type.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://www.himsa.com/measurement/Tinnitus/500")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class TinnitusPitchMatch_Type
    {
        private MeasurementConditions_Type measurementConditionsField;

        private MeasurementFrequencyPoint_Type measurementPointField;

        /// <summary>
        /// Null when no outcome was recorded, and then written as xsi:nil.
        /// </summary>
        private System.Nullable<TinnitusMatchSucess_Type> matchingSuccessField;

        public MeasurementConditions_Type MeasurementConditions
        {
            get
            {
                return measurementConditionsField;
            }
            set
            {
                measurementConditionsField = value;
            }
        }

        public MeasurementFrequencyPoint_Type MeasurementPoint
        {
            get
            {
                return measurementPointField;
            }
            set
            {
                measurementPointField = value;
            }
        }

        public System.Nullable<TinnitusMatchSucess_Type> MatchingSuccess
        {
            get
            {
                return matchingSuccessField;
            }
            set
            {
                matchingSuccessField = value;
            }
        }
    }

    /// <summary>
    /// Describes stimulus and masking side by side; each result object owns its own instance, and
    /// nothing here ties the stimulus members to the masking members.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://www.himsa.com/measurement/Tinnitus/500")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class MeasurementConditions_Type
    {
        /// <summary>
        /// The two Signal_Type references start null and are omitted from the XML until assigned.
        /// </summary>
        private Signal_Type stimulusSignalTypeField;

        /// <summary>
        /// StimulusSignalOutput is a plain enum, always written and holding the enum's zero value
        /// when unset, while MaskingSignalOutput and MaskingUnit are nullable and fall back to
        /// xsi:nil.
        /// </summary>
        private SignalOutput_Type stimulusSignalOutputField;

        private Signal_Type maskingSignalTypeField;

        private System.Nullable<SignalUnit_Type> maskingUnitField;

        private System.Nullable<SignalOutput_Type> maskingSignalOutputField;

        private Transducer_Type stimulusTransducerTypeField;

        private Transducer_Type maskingTransducerTypeField;

        /// <summary>
        /// Start as empty strings, not null, matching the DefaultValue("") attributes on their
        /// properties.
        /// </summary>
        private string stimulusTransducerDescriptionField;

        private string maskingTransducerDescriptionField;

        private System.Nullable<decimal> stimulusAmplitudeModulationField;

        private System.Nullable<decimal> maskingAmplitudeModulationField;

        private System.Nullable<decimal> stimulusBandwidthModulationField;

        private System.Nullable<decimal> maskingBandwidthModulationField;

        private System.Nullable<decimal> stimulusFrequencyModulationField;

        private System.Nullable<decimal> maskingFrequencyModulationField;

        public MeasurementConditions_Type()
        {
            // These four values must equal the DefaultValue attributes on the matching properties.
            // XmlSerializer omits a member equal to its DefaultValue, and an omitted element
            // leaves the constructor value in place on reading, so the round trip returns the same
            // value.
            stimulusTransducerTypeField = Transducer_Type.NoTransducer;
            maskingTransducerTypeField = Transducer_Type.NoTransducer;
            stimulusTransducerDescriptionField = string.Empty;
            maskingTransducerDescriptionField = string.Empty;
        }

        public Signal_Type StimulusSignalType
        {
            get
            {
                return stimulusSignalTypeField;
            }
            set
            {
                stimulusSignalTypeField = value;
            }
        }

        public SignalOutput_Type StimulusSignalOutput
        {
            get
            {
                return stimulusSignalOutputField;
            }
            set
            {
                stimulusSignalOutputField = value;
            }
        }

        public Signal_Type MaskingSignalType
        {
            get
            {
                return maskingSignalTypeField;
            }
            set
            {
                maskingSignalTypeField = value;
            }
        }

        public System.Nullable<SignalUnit_Type> MaskingUnit
        {
            get
            {
                return maskingUnitField;
            }
            set
            {
                maskingUnitField = value;
            }
        }

        public System.Nullable<SignalOutput_Type> MaskingSignalOutput
        {
            get
            {
                return maskingSignalOutputField;
            }
            set
            {
                maskingSignalOutputField = value;
            }
        }

        /// <summary>
        /// When the value is NoTransducer the element is not written at all; any other value is
        /// written.
        /// </summary>
        [System.ComponentModel.DefaultValueAttribute(Transducer_Type.NoTransducer)]
        public Transducer_Type StimulusTransducerType
        {
            get
            {
                return stimulusTransducerTypeField;
            }
            set
            {
                stimulusTransducerTypeField = value;
            }
        }

        [System.ComponentModel.DefaultValueAttribute(Transducer_Type.NoTransducer)]
        public Transducer_Type MaskingTransducerType
        {
            get
            {
                return maskingTransducerTypeField;
            }
            set
            {
                maskingTransducerTypeField = value;
            }
        }

        /// <summary>
        /// An empty description is not written, and a null one is skipped as a null reference, so
        /// both read back as the empty string set by the constructor.
        /// </summary>
        [System.ComponentModel.DefaultValueAttribute("")]
        public string StimulusTransducerDescription
        {
            get
            {
                return stimulusTransducerDescriptionField;
            }
            set
            {
                stimulusTransducerDescriptionField = value;
            }
        }

        [System.ComponentModel.DefaultValueAttribute("")]
        public string MaskingTransducerDescription
        {
            get
            {
                return maskingTransducerDescriptionField;
            }
            set
            {
                maskingTransducerDescriptionField = value;
            }
        }

        /// <summary>
        /// The six modulation values are nullable decimals in stimulus/masking pairs; any left null
        /// are written as xsi:nil elements.
        /// </summary>
        public System.Nullable<decimal> StimulusAmplitudeModulation
        {
            get
            {
                return stimulusAmplitudeModulationField;
            }
            set
            {
                stimulusAmplitudeModulationField = value;
            }
        }

        public System.Nullable<decimal> MaskingAmplitudeModulation
        {
            get
            {
                return maskingAmplitudeModulationField;
            }
            set
            {
                maskingAmplitudeModulationField = value;
            }
        }

        public System.Nullable<decimal> StimulusBandwidthModulation
        {
            get
            {
                return stimulusBandwidthModulationField;
            }
            set
            {
                stimulusBandwidthModulationField = value;
            }
        }

        public System.Nullable<decimal> MaskingBandwidthModulation
        {
            get
            {
                return maskingBandwidthModulationField;
            }
            set
            {
                maskingBandwidthModulationField = value;
            }
        }

        public System.Nullable<decimal> StimulusFrequencyModulation
        {
            get
            {
                return stimulusFrequencyModulationField;
            }
            set
            {
                stimulusFrequencyModulationField = value;
            }
        }

        public System.Nullable<decimal> MaskingFrequencyModulation
        {
            get
            {
                return maskingFrequencyModulationField;
            }
            set
            {
                maskingFrequencyModulationField = value;
            }
        }
    }

    /// <summary>
    /// Pairs a Signal_Types value with an optional OtherSignalSpecification string.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://www.himsa.com/measurement/Tinnitus/500")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class Signal_Type
    {
        private Signal_Types signalTypeField;

        private string otherSignalSpecificationField;

        /// <summary>
        /// The property shares its name with its enum type, so the element is named Signal_Types;
        /// the backing field's different name has no effect on the XML.
        /// </summary>
        public Signal_Types Signal_Types
        {
            get
            {
                return signalTypeField;
            }
            set
            {
                signalTypeField = value;
            }
        }

        /// <summary>
        /// Left out of the XML while null.
        /// </summary>
        public string OtherSignalSpecification
        {
            get
            {
                return otherSignalSpecificationField;
            }
            set
            {
                otherSignalSpecificationField = value;
            }
        }
    }

    /// <summary>
    /// Frequencies are plain ints, always written and 0 when unset. Intensities are flattened
    /// arrays, so a point can carry several StimulusIntensity and MaskingIntensity elements, each
    /// with its own unit.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://www.himsa.com/measurement/Tinnitus/500")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class MeasurementFrequencyPoint_Type
    {
        private int stimulusFrequencyField;

        private Intensity_Type[] stimulusIntensityField;

        /// <summary>
        /// StimulusBandwidth is a reference that stays null, and omitted, until assigned;
        /// StimulusPulseDuration is a nullable decimal written as xsi:nil when null.
        /// </summary>
        private Bandwidth_Type stimulusBandwidthField;

        private System.Nullable<decimal> stimulusPulseDurationField;

        private int maskingFrequencyField;

        private Intensity_Type[] maskingIntensityField;

        public int StimulusFrequency
        {
            get
            {
                return stimulusFrequencyField;
            }
            set
            {
                stimulusFrequencyField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute("StimulusIntensity")]
        public Intensity_Type[] StimulusIntensity
        {
            get
            {
                return stimulusIntensityField;
            }
            set
            {
                stimulusIntensityField = value;
            }
        }

        public Bandwidth_Type StimulusBandwidth
        {
            get
            {
                return stimulusBandwidthField;
            }
            set
            {
                stimulusBandwidthField = value;
            }
        }

        public System.Nullable<decimal> StimulusPulseDuration
        {
            get
            {
                return stimulusPulseDurationField;
            }
            set
            {
                stimulusPulseDurationField = value;
            }
        }

        public int MaskingFrequency
        {
            get
            {
                return maskingFrequencyField;
            }
            set
            {
                maskingFrequencyField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute("MaskingIntensity")]
        public Intensity_Type[] MaskingIntensity
        {
            get
            {
                return maskingIntensityField;
            }
            set
            {
                maskingIntensityField = value;
            }
        }
    }

    /// <summary>
    /// A level and its unit; both are non-nullable, so each entry writes both, and an unset entry
    /// writes 0 with the unit enum's zero value.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://www.himsa.com/measurement/Tinnitus/500")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class Intensity_Type
    {
        private decimal intensityField;

        private SignalUnit_Type unitField;

        public decimal Intensity
        {
            get
            {
                return intensityField;
            }
            set
            {
                intensityField = value;
            }
        }

        public SignalUnit_Type Unit
        {
            get
            {
                return unitField;
            }
            set
            {
                unitField = value;
            }
        }
    }

    /// <summary>
    /// The two slopes are plain decimals, always written and 0 when unset, while the upper and
    /// lower limits and the plateau slope are nullable.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://www.himsa.com/measurement/Tinnitus/500")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class Bandwidth_Type
    {
        private System.Nullable<decimal> upperLimitField;

        private decimal upperSlopeField;

        private System.Nullable<decimal> plateauSlopeField;

        private System.Nullable<decimal> lowerLimitField;

        private decimal lowerSlopeField;

        public System.Nullable<decimal> UpperLimit
        {
            get
            {
                return upperLimitField;
            }
            set
            {
                upperLimitField = value;
            }
        }

        public decimal UpperSlope
        {
            get
            {
                return upperSlopeField;
            }
            set
            {
                upperSlopeField = value;
            }
        }

        public System.Nullable<decimal> PlateauSlope
        {
            get
            {
                return plateauSlopeField;
            }
            set
            {
                plateauSlopeField = value;
            }
        }

        public System.Nullable<decimal> LowerLimit
        {
            get
            {
                return lowerLimitField;
            }
            set
            {
                lowerLimitField = value;
            }
        }

        public decimal LowerSlope
        {
            get
            {
                return lowerSlopeField;
            }
            set
            {
                lowerSlopeField = value;
            }
        }
    }

    /// <summary>
    /// Same shape as TinnitusPitchMatch_Type except that its point is a
    /// MeasurementIntensityPoint_Type.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://www.himsa.com/measurement/Tinnitus/500")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class TinnitusLoudnessMatch_Type
    {
        private MeasurementConditions_Type measurementConditionsField;

        private MeasurementIntensityPoint_Type measurementPointField;

        private System.Nullable<TinnitusMatchSucess_Type> matchingSuccessField;

        public MeasurementConditions_Type MeasurementConditions
        {
            get
            {
                return measurementConditionsField;
            }
            set
            {
                measurementConditionsField = value;
            }
        }

        public MeasurementIntensityPoint_Type MeasurementPoint
        {
            get
            {
                return measurementPointField;
            }
            set
            {
                measurementPointField = value;
            }
        }

        public System.Nullable<TinnitusMatchSucess_Type> MatchingSuccess
        {
            get
            {
                return matchingSuccessField;
            }
            set
            {
                matchingSuccessField = value;
            }
        }
    }

    /// <summary>
    /// Like MeasurementFrequencyPoint_Type but without bandwidth or pulse duration.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://www.himsa.com/measurement/Tinnitus/500")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class MeasurementIntensityPoint_Type
    {
        private Intensity_Type[] stimulusIntensityField;

        /// <summary>
        /// A plain int, so every point writes a StimulusFrequency and a MaskingFrequency element, 0
        /// if nothing was assigned.
        /// </summary>
        private int stimulusFrequencyField;

        private int maskingFrequencyField;

        private Intensity_Type[] maskingIntensityField;

        [System.Xml.Serialization.XmlElementAttribute("StimulusIntensity")]
        public Intensity_Type[] StimulusIntensity
        {
            get
            {
                return stimulusIntensityField;
            }
            set
            {
                stimulusIntensityField = value;
            }
        }

        public int StimulusFrequency
        {
            get
            {
                return stimulusFrequencyField;
            }
            set
            {
                stimulusFrequencyField = value;
            }
        }

        public int MaskingFrequency
        {
            get
            {
                return maskingFrequencyField;
            }
            set
            {
                maskingFrequencyField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute("MaskingIntensity")]
        public Intensity_Type[] MaskingIntensity
        {
            get
            {
                return maskingIntensityField;
            }
            set
            {
                maskingIntensityField = value;
            }
        }
    }

    /// <summary>
    /// Same members and types as TinnitusLoudnessMatch_Type; the two differ only in the element
    /// name under which the root holds them.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://www.himsa.com/measurement/Tinnitus/500")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class MinimumMaskingLevel_Type
    {
        private MeasurementConditions_Type measurementConditionsField;

        private MeasurementIntensityPoint_Type measurementPointField;

        private System.Nullable<TinnitusMatchSucess_Type> matchingSuccessField;

        public MeasurementConditions_Type MeasurementConditions
        {
            get
            {
                return measurementConditionsField;
            }
            set
            {
                measurementConditionsField = value;
            }
        }

        public MeasurementIntensityPoint_Type MeasurementPoint
        {
            get
            {
                return measurementPointField;
            }
            set
            {
                measurementPointField = value;
            }
        }

        public System.Nullable<TinnitusMatchSucess_Type> MatchingSuccess
        {
            get
            {
                return matchingSuccessField;
            }
            set
            {
                matchingSuccessField = value;
            }
        }
    }

    /// <summary>
    /// The intensity point is stored under the element name SignalIntensity rather than
    /// MeasurementPoint; the timing values are nullable decimals.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://www.himsa.com/measurement/Tinnitus/500")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class ResidualInhibition_Type
    {
        private MeasurementConditions_Type measurementConditionsField;

        private MeasurementIntensityPoint_Type signalIntensityField;

        private System.Nullable<decimal> stimulusExposureTimeField;

        private System.Nullable<decimal> inhibitionTimeField;

        private System.Nullable<decimal> pulseDurationField;

        private System.Nullable<decimal> gapDurationField;

        /// <summary>
        /// NumberOfCycles is a plain int, always written and 0 when unset, unlike the nullable
        /// PulseDuration and GapDuration.
        /// </summary>
        private int numberOfCyclesField;

        /// <summary>
        /// The outcome uses TinnitusInhibitionSucess_Type rather than the match enum of the other
        /// result classes, and PerceptionLocation reuses the enum from the notes.
        /// </summary>
        private System.Nullable<TinnitusInhibitionSucess_Type> inhibitionSuccessField;

        private System.Nullable<TinnitusPerceptionLocation_Type> perceptionLocationField;

        public MeasurementConditions_Type MeasurementConditions
        {
            get
            {
                return measurementConditionsField;
            }
            set
            {
                measurementConditionsField = value;
            }
        }

        public MeasurementIntensityPoint_Type SignalIntensity
        {
            get
            {
                return signalIntensityField;
            }
            set
            {
                signalIntensityField = value;
            }
        }

        public System.Nullable<decimal> StimulusExposureTime
        {
            get
            {
                return stimulusExposureTimeField;
            }
            set
            {
                stimulusExposureTimeField = value;
            }
        }

        public System.Nullable<decimal> InhibitionTime
        {
            get
            {
                return inhibitionTimeField;
            }
            set
            {
                inhibitionTimeField = value;
            }
        }

        public System.Nullable<decimal> PulseDuration
        {
            get
            {
                return pulseDurationField;
            }
            set
            {
                pulseDurationField = value;
            }
        }

        public System.Nullable<decimal> GapDuration
        {
            get
            {
                return gapDurationField;
            }
            set
            {
                gapDurationField = value;
            }
        }

        public int NumberOfCycles
        {
            get
            {
                return numberOfCyclesField;
            }
            set
            {
                numberOfCyclesField = value;
            }
        }

        public System.Nullable<TinnitusInhibitionSucess_Type> InhibitionSuccess
        {
            get
            {
                return inhibitionSuccessField;
            }
            set
            {
                inhibitionSuccessField = value;
            }
        }

        public System.Nullable<TinnitusPerceptionLocation_Type> PerceptionLocation
        {
            get
            {
                return perceptionLocationField;
            }
            set
            {
                perceptionLocationField = value;
            }
        }
    }
}
