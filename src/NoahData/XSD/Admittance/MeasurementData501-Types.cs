/*
 * Classes and enums that XmlSerializer uses to read and write admittance measurement XML, all
 * bound to one XML namespace. Tympanogram data nests its conditions and a measured curve of
 * pressure points, and reflex data nests a ReflexTest_Type that holds a curve, a result and the
 * measurement conditions. Choice elements are object Item properties; the runtime type of Item, or
 * a separate ItemChoiceType value, picks the element name. Optional value-type fields pair a
 * nullable property with a read-only Specified flag, so unset values are left out of the XML.
 */
namespace NoahData.XSD.Admittance {
    
    /// <summary>
    /// AnonymousType marks this as the type of an element declared inline in the schema, so it has
    /// no schema type name of its own.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace = "http://www.himsa.com/Measurement/Admittance/501")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class AcousticImmittanceAssessmentSupplementaryData {
        
        public AcousticImmittanceAssessmentSupplementaryDataInformation Information {
            get;
            set;
        }
        
        /// <summary>
        /// When reading, this collects every child element not mapped to Information, and when
        /// writing it puts them back, so unknown content survives a round trip.
        /// </summary>
        [System.Xml.Serialization.XmlAnyElementAttribute()]
        public System.Xml.XmlElement[] Any {
            get;
            set;
        }
    }

    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace = "http://www.himsa.com/Measurement/Admittance/501")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class AcousticImmittanceAssessmentSupplementaryDataInformation {
        
        /// <summary>
        /// An int attribute is always written, as 0 when it was never set.
        /// </summary>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int Version {
            get;
            set;
        }
        
        /// <summary>
        /// A null string is left out of the XML.
        /// </summary>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Comments {
            get;
            set;
        }
    }

    /// <summary>
    /// Conditions of a tympanogram sweep: an optional sweep speed, the recording mode and the probe
    /// frequency.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://www.himsa.com/Measurement/Admittance/501")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class TympanogramMeasurementConditions_Type {
        
        public int? SweepSpeed {
            get;
            set;
        }
        
        /// <summary>
        /// XmlSerializer reads this flag to decide whether to write SweepSpeed; because it follows
        /// HasValue, a null speed is left out, and XmlIgnore keeps the flag itself out of the XML.
        /// </summary>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool SweepSpeedSpecified {
            get {
                return this.SweepSpeed.HasValue;
            }
        }
        
        /// <summary>
        /// A non-nullable enum is always written; when unset it is Compensated, value 0.
        /// </summary>
        public RecordingMode_Type RecordMode {
            get;
            set;
        }
        
        public TympanogramMeasurementConditions_TypeProbeFrequency ProbeFrequency {
            get;
            set;
        }
    }

    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace = "http://www.himsa.com/Measurement/Admittance/501")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class TympanogramMeasurementConditions_TypeProbeFrequency {
        
        /// <summary>
        /// The runtime type of Item picks the element: an int is written as Frequency and a
        /// FrequencyOther_Type as Other. Reading sets Item to one of these two types, and a value
        /// of any other type can't be serialized.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("Frequency", typeof(int))]
        [System.Xml.Serialization.XmlElementAttribute("Other", typeof(FrequencyOther_Type))]
        public object Item {
            get;
            set;
        }
    }

    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace = "http://www.himsa.com/Measurement/Admittance/501")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class AdmittanceCurve_TypeMeasured {
        /// <summary>
        /// Creates the unit up front, so a new curve always has one; the point array starts null.
        /// </summary>
        public AdmittanceCurve_TypeMeasured() {
            this.MeasuredAdmittanceUnit = new AdmittanceUnitMeasured_Type();
        }
        
        /// <summary>
        /// Written as a wrapper element holding one Pt element per array item; IsNullable=false
        /// means items are never written as xsi:nil.
        /// </summary>
        [System.Xml.Serialization.XmlArrayItemAttribute("Pt", IsNullable=false)]
        public AdmittanceValuePointMeasured_Type[] MeasuredAdmittancePoints {
            get;
            set;
        }
        
        public AdmittanceUnitMeasured_Type MeasuredAdmittanceUnit {
            get;
            set;
        }
    }

    /// <summary>
    /// One measured pressure point, written as each Pt of a measured curve.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://www.himsa.com/Measurement/Admittance/501")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class AdmittanceValuePointMeasured_Type {
        
        /// <summary>
        /// Pressure, G and B are required elements and are written even when 0; decimal keeps the
        /// digits of the XML text exactly.
        /// </summary>
        public int Pressure {
            get;
            set;
        }
        
        public decimal G {
            get;
            set;
        }
        
        public decimal B {
            get;
            set;
        }
    }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://www.himsa.com/Measurement/Admittance/501")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class AdmittanceUnitCalculated_Type {
        
        /// <summary>
        /// A non-nullable enum, so an unset unit is written as CubicCentimeter, value 0.
        /// </summary>
        public Unit_Type YUnit {
            get;
            set;
        }
    }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://www.himsa.com/Measurement/Admittance/501")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class AdmittanceUnitMeasured_Type {
        
        /// <summary>
        /// Both units are always written; an unset one is CubicCentimeter.
        /// </summary>
        public Unit_Type GUnit {
            get;
            set;
        }
        
        public Unit_Type BUnit {
            get;
            set;
        }
    }

    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace = "http://www.himsa.com/Measurement/Admittance/501")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class Admittance_TypeMeasured {
        /// <summary>
        /// Both children are created up front, so neither is null on a new instance.
        /// </summary>
        public Admittance_TypeMeasured() {
            this.AdmittancePointMeasured = new AdmittanceValueMeasured_Type();
            this.AdmittanceUnitMeasured = new AdmittanceUnitMeasured_Type();
        }
        
        public AdmittanceValueMeasured_Type AdmittancePointMeasured {
            get;
            set;
        }
        
        public AdmittanceUnitMeasured_Type AdmittanceUnitMeasured {
            get;
            set;
        }
    }

    /// <summary>
    /// The calculated counterpart of AdmittanceValueMeasured_Type: a single required decimal Y,
    /// written as 0 when unset.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://www.himsa.com/Measurement/Admittance/501")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class AdmittanceValueCalculated_Type {
        
        public decimal Y {
            get;
            set;
        }
    }

    /// <summary>
    /// A measured value pair shaped like AdmittanceValuePointMeasured_Type without the pressure.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://www.himsa.com/Measurement/Admittance/501")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class AdmittanceValueMeasured_Type {
        
        public decimal G {
            get;
            set;
        }
        
        public decimal B {
            get;
            set;
        }
    }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://www.himsa.com/Measurement/Admittance/501")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class AdmittanceValue_Type {
        
        /// <summary>
        /// The runtime type of Item picks ValueCalculated or Measured; AdmittanceUnit_Type makes
        /// its own choice separately, and nothing here makes the two agree.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("ValueCalculated", typeof(AdmittanceValueCalculated_Type))]
        [System.Xml.Serialization.XmlElementAttribute("Measured", typeof(AdmittanceValueMeasured_Type))]
        public object Item {
            get;
            set;
        }
    }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://www.himsa.com/Measurement/Admittance/501")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class AdmittanceUnit_Type {
        
        /// <summary>
        /// Picks AdmittanceUnitCalculated or AdmittanceUnitMeasured by the runtime type of Item.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("AdmittanceUnitCalculated", typeof(AdmittanceUnitCalculated_Type))]
        [System.Xml.Serialization.XmlElementAttribute("AdmittanceUnitMeasured", typeof(AdmittanceUnitMeasured_Type))]
        public object Item {
            get;
            set;
        }
    }

    /// <summary>
    /// Pairs a value choice with a unit choice; a null part is left out of the XML.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://www.himsa.com/Measurement/Admittance/501")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class Gradient_Type {
        
        public AdmittanceValue_Type GradientValue {
            get;
            set;
        }
        
        public AdmittanceUnit_Type GradientUnit {
            get;
            set;
        }
    }

    /// <summary>
    /// The same value-and-unit shape as Gradient_Type, used for the static admittance.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://www.himsa.com/Measurement/Admittance/501")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class StaticAdmittance_Type {
        
        public AdmittanceValue_Type StaticAdmittanceValue {
            get;
            set;
        }
        
        public AdmittanceUnit_Type StaticAdmittanceUnit {
            get;
            set;
        }
    }

    /// <summary>
    /// One reflex test: the recorded curve, its result and the conditions it was measured under; a
    /// null part is left out of the XML.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://www.himsa.com/Measurement/Admittance/501")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class ReflexTest_Type {
        
        public ReflexCurve_Type ReflexCurve {
            get;
            set;
        }
        
        public ResultOfReflexTest_Type ResultOfReflexTest {
            get;
            set;
        }
        
        public AdmittanceMeasurementCondition_Type AdmittanceMeasurementCondition {
            get;
            set;
        }
    }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://www.himsa.com/Measurement/Admittance/501")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class ReflexCurve_Type {
        
        /// <summary>
        /// NumericDelta or DeltaY, picked by whether Item is a ReflexCurve_TypeNumericDelta or a
        /// ReflexCurve_TypeDeltaY.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("NumericDelta", typeof(ReflexCurve_TypeNumericDelta))]
        [System.Xml.Serialization.XmlElementAttribute("DeltaY", typeof(ReflexCurve_TypeDeltaY))]
        public object Item {
            get;
            set;
        }
    }

    /// <summary>
    /// A calculated reflex curve: points with a time and an optional NumericDeltaY, plus the
    /// calculated unit.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace = "http://www.himsa.com/Measurement/Admittance/501")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class ReflexCurve_TypeNumericDelta {
        
        [System.Xml.Serialization.XmlArrayItemAttribute("Pt", IsNullable=false)]
        public ReflexValuePointCalculated_Type[] NumericDeltaYPoints {
            get;
            set;
        }
        
        public AdmittanceUnitCalculated_Type CalculatedAdmittanceUnit {
            get;
            set;
        }
    }

    /// <summary>
    /// A measured reflex curve: points with DeltaG and DeltaB, the G0 and B0 decimals, and the
    /// measured unit. Unlike AdmittanceCurve_TypeMeasured, no constructor creates the unit here, so
    /// it stays null until set.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace = "http://www.himsa.com/Measurement/Admittance/501")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class ReflexCurve_TypeDeltaY {
        
        [System.Xml.Serialization.XmlArrayItemAttribute("Pt", IsNullable=false)]
        public ReflexValuePointMeasured_Type[] DeltaYPoints {
            get;
            set;
        }
        
        public decimal G0 {
            get;
            set;
        }
        
        public decimal B0 {
            get;
            set;
        }
        
        public AdmittanceUnitMeasured_Type MeasuredAdmittanceUnit {
            get;
            set;
        }
    }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://www.himsa.com/Measurement/Admittance/501")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class ReflexValuePointCalculated_Type {
        
        public decimal Time {
            get;
            set;
        }
        
        public decimal? NumericDeltaY {
            get;
            set;
        }
        
        /// <summary>
        /// Leaves NumericDeltaY out of a point when it is null, so a point may carry only its Time.
        /// </summary>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool NumericDeltaYSpecified {
            get {
                return this.NumericDeltaY.HasValue;
            }
        }
    }

    /// <summary>
    /// One measured reflex point, written as each Pt of a DeltaY curve.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://www.himsa.com/Measurement/Admittance/501")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class ReflexValuePointMeasured_Type {
        
        public decimal Time {
            get;
            set;
        }
        
        public decimal DeltaG {
            get;
            set;
        }
        
        public decimal DeltaB {
            get;
            set;
        }
    }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://www.himsa.com/Measurement/Admittance/501")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class ResultOfReflexTest_Type {
        
        /// <summary>
        /// Two choices share int, so the runtime type alone can't tell DecayPercent from
        /// LatencyTime; XmlChoiceIdentifier makes the serializer use ItemElementName instead. For
        /// example, Item = 40 with ItemElementName = DecayPercent writes a DecayPercent element
        /// holding 40, while an int Item left with the default ReflexDetected fails to serialize.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("ReflexDetected", typeof(bool))]
        [System.Xml.Serialization.XmlElementAttribute("DecayBasicResult", typeof(ResultOfReflexTest_TypeDecayBasicResult))]
        [System.Xml.Serialization.XmlElementAttribute("DecayPercent", typeof(int))]
        [System.Xml.Serialization.XmlElementAttribute("LatencyTime", typeof(int))]
        [System.Xml.Serialization.XmlChoiceIdentifierAttribute("ItemElementName")]
        public object Item {
            get;
            set;
        }
        
        /// <summary>
        /// Set together with Item when writing; the serializer fills it in when reading, and
        /// XmlIgnore keeps it out of the XML.
        /// </summary>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public ItemChoiceType ItemElementName {
            get;
            set;
        }
    }

    /// <summary>
    /// Conditions under which one reflex test was measured.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://www.himsa.com/Measurement/Admittance/501")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class AdmittanceMeasurementCondition_Type {
        
        public SignalLevel_Type SignalLevel {
            get;
            set;
        }
        
        public SignalType_Type SignalType {
            get;
            set;
        }
        
        public SignalOutput_Type SignalOutput {
            get;
            set;
        }
        
        /// <summary>
        /// Optional, like Pressure below: its Specified flag writes the element only when a value
        /// is set.
        /// </summary>
        public int? Frequency {
            get;
            set;
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool FrequencySpecified {
            get {
                return this.Frequency.HasValue;
            }
        }
        
        public int? Pressure {
            get;
            set;
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool PressureSpecified {
            get {
                return this.Pressure.HasValue;
            }
        }
        
        /// <summary>
        /// A plain int, always written, as 0 when unset; TestType below likewise falls back to
        /// Undefined.
        /// </summary>
        public int ProbeFrequency {
            get;
            set;
        }
        
        public ReflexTestType_Type TestType {
            get;
            set;
        }
        
        public Admittance_Type CanalVolume {
            get;
            set;
        }
    }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://www.himsa.com/Measurement/Admittance/501")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class SignalLevel_Type {
        
        /// <summary>
        /// Either a decimal StimulusLevel or a ReflexTestResponse_Type Response, picked by the
        /// runtime type of Item; a boxed int or double matches neither and can't be serialized.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("StimulusLevel", typeof(decimal))]
        [System.Xml.Serialization.XmlElementAttribute("Response", typeof(ReflexTestResponse_Type))]
        public object Item {
            get;
            set;
        }
    }

    /// <summary>
    /// IncludeInSchema=false keeps this enum out of the schema. Its member names must match the
    /// element names on ResultOfReflexTest_Type.Item, because the serializer pairs them by name.
    /// </summary>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://www.himsa.com/Measurement/Admittance/501", IncludeInSchema=false)]
    public enum ItemChoiceType {
        
        ReflexDetected,
        
        DecayBasicResult,
        
        DecayPercent,
        
        LatencyTime,
    }

    /// <summary>
    /// Units used by the unit classes; CubicCentimeter is 0, so an unset unit field takes that
    /// value.
    /// </summary>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://www.himsa.com/Measurement/Admittance/501")]
    public enum Unit_Type {
        
        CubicCentimeter,
        
        MilliLiter,
        
        MilliMho,
        
        Degree,
        
        DekaPascal,
    }

    /// <summary>
    /// Tympanogram result codes, each written under its member name except DidNotTest.
    /// </summary>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://www.himsa.com/Measurement/Admittance/501")]
    public enum TympanogramResult_Type {
        
        Undefined,
        
        A,
        
        AD,
        
        AS,
        
        B,
        
        C,
        
        D,
        
        E,
        
        CouldNotSeal,
        
        /// <summary>
        /// Maps to the XML text "DidNotTest " with a trailing space; reading matches enum text
        /// exactly, so the text without that space is not accepted.
        /// </summary>
        [System.Xml.Serialization.XmlEnumAttribute("DidNotTest ")]
        DidNotTest,
        
        CouldNotTest,
        
        Other,
    }

    /// <summary>
    /// Recording mode for tympanogram conditions; Compensated is the default.
    /// </summary>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://www.himsa.com/Measurement/Admittance/501")]
    public enum RecordingMode_Type {
        
        Compensated,
        
        NonCompensated,
    }

    /// <summary>
    /// Reflex stimulus kinds in the XML, with Undefined as the default; its other member names
    /// match ImpSignalType's, but nothing here converts between the two.
    /// </summary>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://www.himsa.com/Measurement/Admittance/501")]
    public enum SignalType_Type {
        
        Undefined,
        
        PureTone,
        
        MultiTone,
        
        NarrowBandNoise,
        
        BroadBandNoise,
        
        LowPassNoise,
        
        HighPassNoise,
    }

    /// <summary>
    /// Ipsilateral or contralateral stimulus output, Undefined by default.
    /// </summary>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://www.himsa.com/Measurement/Admittance/501")]
    public enum SignalOutput_Type {
        
        Undefined,
        
        Ipsilateral,
        
        Contralateral,
    }

    /// <summary>
    /// Kind of reflex test; Undefined is the value when TestType is never set.
    /// </summary>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://www.himsa.com/Measurement/Admittance/501")]
    public enum ReflexTestType_Type {
        
        Undefined,
        
        FixedLevel,
        
        AutoThresholdSearch,
        
        Sequence,
        
        Multiplexed,
        
        Reflex,
        
        Decay,
        
        Latency,
    }

    /// <summary>
    /// Responses that SignalLevel_Type can hold in place of a stimulus level.
    /// </summary>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://www.himsa.com/Measurement/Admittance/501")]
    public enum ReflexTestResponse_Type {
        
        /// <summary>
        /// Normal and DidNotTest map to XML text with a trailing space, and that text must match
        /// exactly when reading.
        /// </summary>
        [System.Xml.Serialization.XmlEnumAttribute("Normal ")]
        Normal,
        
        NoResponse,
        
        CouldNotSeal,
        
        [System.Xml.Serialization.XmlEnumAttribute("DidNotTest ")]
        DidNotTest,
        
        CouldNotTest,
        
        NR_at100,
        
        NR_at105,
        
        NR_at110,
        
        NR_at115,
        
        NR_at120,
    }

    /// <summary>
    /// Its single member is written as "Other " with a trailing space, inside the Other probe
    /// frequency element.
    /// </summary>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://www.himsa.com/Measurement/Admittance/501")]
    public enum FrequencyOther_Type {
        
        [System.Xml.Serialization.XmlEnumAttribute("Other ")]
        Other,
    }

    /// <summary>
    /// Ear in the XML; it has no undefined member, so an unset value is Right, value 0, unlike
    /// Earside.
    /// </summary>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://www.himsa.com/Measurement/Admittance/501")]
    public enum Ear_Type {
        
        Right,
        
        Left,
        
        Binaural,
    }

    /// <summary>
    /// Positive or negative decay result for the DecayBasicResult choice of
    /// ResultOfReflexTest_Type; it is an anonymous type because the schema declares it inline.
    /// </summary>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace = "http://www.himsa.com/Measurement/Admittance/501")]
    public enum ResultOfReflexTest_TypeDecayBasicResult {
        
        Positive,
        
        Negative,
    }
}
