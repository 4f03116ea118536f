/*
 * Converts between the XML-bound admittance enums and the application's Common.Interfaces enums.
 * It also defines the classes that XmlSerializer maps to and from an AcousticImmittanceAssessment
 * document in the admittance 501 namespace. The root holds repeated tympanogram and reflex tests
 * plus single Eustachian tube, supplementary and notes elements. Tympanograms and curves nest
 * admittance values whose Item is either a Calculated or a Measured element. Optional value-type
 * members are paired with read-only Specified properties or a ShouldSerialize method that report
 * HasValue, so XmlSerializer omits them while null.
 */
namespace NoahData.XSD.Admittance {
    
    /// <summary>
    /// Each conversion is a pair of extension-method overloads with the same name, one per
    /// direction, chosen by the receiver's type. Signal types and tympanogram results are matched
    /// by member name, so renaming a member on either side changes the mapping; output types are
    /// matched by an explicit switch. The reverse tympanogram conversion returns null for a value
    /// named Undefined, so ResultSpecified drops the element, but returns
    /// TympanogramResult_Type.Undefined, a non-null value that is written, for any other unmatched
    /// name.
    /// </summary>
    public static class TypeConverter {
        /// <summary>
        /// Stimulus signal name.
        /// </summary>
        /// <param name="value"><see cref="SignalType_Type"/>The value.</param>
        /// <returns><see cref="Common.Interfaces.Enums.ImpSignalType"/>The impSignalType result.</returns>
        public static Common.Interfaces.Enums.ImpSignalType ToImpSignalType(this SignalType_Type value) {
            // Matches by name: ToString gives the member name, and the case-sensitive TryParse
            // looks it up in ImpSignalType. A value with no name renders as digits, such as "7",
            // and TryParse accepts numeric strings, so it comes back as ImpSignalType 7 even if no
            // such member exists.
            if (System.Enum.TryParse<Common.Interfaces.Enums.ImpSignalType>(value.ToString(), out var impSignalType)) {
                return impSignalType;
            }
            // A name that ImpSignalType lacks falls back to its zero value, whereas the opposite
            // overload falls back to Undefined explicitly.
            return default;
        }

        /// <summary>
        /// Stimulus signal name.
        /// </summary>
        /// <param name="value"><see cref="Common.Interfaces.Enums.ImpSignalType"/>The value.</param>
        /// <returns><see cref="SignalType_Type"/>The value</returns>
        public static SignalType_Type ToImpSignalType(this Common.Interfaces.Enums.ImpSignalType value) {
            // Same name-based lookup in the other direction: an ImpSignalType member whose name
            // also exists in SignalType_Type maps to it, and any other name gives Undefined.
            if (System.Enum.TryParse<SignalType_Type>(value.ToString(), out var impSignalType)) {
                return impSignalType;
            }
            return SignalType_Type.Undefined;
        }

        /// <summary>
        /// Measured signal output.
        /// </summary>
        /// <param name="value"><see cref="SignalOutput_Type"/>The value.</param>
        /// <returns><see cref="Common.Interfaces.Enums.ImpOutputType"/></returns>
        public static Common.Interfaces.Enums.ImpOutputType ToImpOutputType(this SignalOutput_Type value) {
            // Only the two sided outputs have a counterpart; any other input, Undefined included,
            // yields ImpOutputType's zero value.
            return value switch {
                SignalOutput_Type.Ipsilateral => Common.Interfaces.Enums.ImpOutputType.SameSideAsProbe,
                SignalOutput_Type.Contralateral => Common.Interfaces.Enums.ImpOutputType.OppositeSideOfProbe,
                _ => default
            };
        }

        /// <summary>
        /// Measured signal output.
        /// </summary>
        /// <param name="value"><see cref="Common.Interfaces.Enums.ImpOutputType"/>The value.</param>
        /// <returns><see cref="SignalOutput_Type"/> Undefined -> Ipsilateral -> Contralateral</returns>
        public static SignalOutput_Type ToImpOutputType(this Common.Interfaces.Enums.ImpOutputType value) {
            // Inverse of the overload above; an ImpOutputType other than the two mapped members
            // becomes SignalOutput_Type.Undefined rather than a zero value.
            return value switch {
                Common.Interfaces.Enums.ImpOutputType.SameSideAsProbe => SignalOutput_Type.Ipsilateral,
                Common.Interfaces.Enums.ImpOutputType.OppositeSideOfProbe => SignalOutput_Type.Contralateral,
                _ => SignalOutput_Type.Undefined,
            };
        }

        /// <summary>
        /// TympanometerResultType
        /// </summary>
        /// <param name="value"><see cref="TympanogramResult_Type"/>The value.</param>
        /// <returns><see cref="Common.Interfaces.Enums.TympResultType"/></returns>
        public static Common.Interfaces.Enums.TympResultType ToImpTympResultType(this TympanogramResult_Type? value) {
            // A missing result, as left when the Result element is absent, maps to
            // TympResultType's zero value.
            if (!value.HasValue)
                return default;
            // On a nullable with a value, ToString returns the underlying member name, so this
            // compares names; Undefined or any unlisted name also returns the zero value.
            return value.ToString() switch {
                "A" => Common.Interfaces.Enums.TympResultType.A,
                "AD" => Common.Interfaces.Enums.TympResultType.AD,
                "AS" => Common.Interfaces.Enums.TympResultType.AS,
                "B" => Common.Interfaces.Enums.TympResultType.B,
                "C" => Common.Interfaces.Enums.TympResultType.C,
                "D" => Common.Interfaces.Enums.TympResultType.D,
                "E" => Common.Interfaces.Enums.TympResultType.E,
                _ => default
            };
        }

        /// <summary>
        /// Convert to <see cref="TympanogramResult_Type"/>
        /// </summary>
        /// <param name="value"><see cref="Common.Interfaces.Enums.TympResultType"/>The tympanometer result type.</param>
        /// <returns>Undefined -> A -> AD -> AS -> B -> C -> D -> E</returns>
        public static TympanogramResult_Type? ToImpTympResultType(this Common.Interfaces.Enums.TympResultType value) =>
            value.ToString() switch {
                "A" => TympanogramResult_Type.A,
                "AD" => TympanogramResult_Type.AD,
                "AS" => TympanogramResult_Type.AS,
                "B" => TympanogramResult_Type.B,
                "C" => TympanogramResult_Type.C,
                "D" => TympanogramResult_Type.D,
                "E" => TympanogramResult_Type.E,
                "Undefined" => null,
                _ => TympanogramResult_Type.Undefined
            };
    }
    
    /// <summary>
    /// Root element AcousticImmittanceAssessment; IsNullable=true lets a null root be written as an
    /// element carrying xsi:nil. Single-object members without attributes take their property names
    /// as element names and are left out while null.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace = "http://www.himsa.com/Measurement/Admittance/501")]
    [System.Xml.Serialization.XmlRootAttribute("AcousticImmittanceAssessment", Namespace="http://www.himsa.com/Measurement/Admittance/501", IsNullable=true)]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class AcousticImmittanceAssessment {
        /// <summary>
        /// Same string as the namespace in the attributes of every class here; XML namespaces
        /// compare exactly, so a change must be made in all of them together.
        /// </summary>
        public const string c_Namespace = "http://www.himsa.com/Measurement/Admittance/501";
        public AcousticImmittanceAssessment() {
            // Every new instance starts at 501; when deserializing, a Version attribute in the
            // document overwrites it, and a missing one leaves 501.
            this.Version = ((int)(501));
        }

        /// <summary>
        /// XmlElement on an array writes each item as its own TympanogramTest element directly
        /// under the root, with no wrapper element; a null array writes none.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("TympanogramTest")]
        public TympanogramTest_Type[] TympanogramTest {
            get;
            set;
        }
        
        /// <summary>
        /// Flattened like TympanogramTest: one ReflexTest element per array entry.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("ReflexTest")]
        public ReflexTest_Type[] ReflexTest {
            get;
            set;
        }
        
        public EustachianTubeFunctionIntactEarDrumTest EustachianTubeFunctionIntactEarDrumTest {
            get;
            set;
        }
        
        public EustachianTubeFunctionPerforatedEarDrumTest EustachianTubeFunctionPerforatedEarDrumTest {
            get;
            set;
        }
        
        public AcousticImmittanceAssessmentSupplementaryData SupplementaryData {
            get;
            set;
        }
        
        public MeasurementNotes_Type Notes {
            get;
            set;
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int Version {
            get;
            set;
        }
    }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://www.himsa.com/Measurement/Admittance/501")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class TympanogramTest_Type {
        public TympanogramTest_Type() {
            // Creates the conditions up front so they are not null on a new instance; a document
            // without a MeasurementCondition element keeps this empty object, which is then
            // written back as an empty element.
            this.MeasurementCondition = new TympanogramMeasurementConditions_Type();
        }

        public AdmittanceCurve_Type AdmittanceCurve {
            get;
            set;
        }
        
        public Admittance_Type MaximumAdmittance {
            get;
            set;
        }

        public Admittance_Type CanalVolume {
            get;
            set;
        }

        public Gradient_Type Gradient {
            get;
            set;
        }

        /// <summary>
        /// Pressure, ResonanceFrequency and Result are nullable; each is written only while its
        /// Specified property reports a value.
        /// </summary>
        public int? Pressure {
            get;
            set;
        }

        /// <summary>
        /// XmlSerializer consults a member named PressureSpecified to decide whether to write
        /// Pressure; XmlIgnore keeps the flag itself out of the XML, and because it is read-only
        /// and computed from HasValue it cannot disagree with the value.
        /// </summary>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool PressureSpecified {
            get {
                return this.Pressure.HasValue;
            }
        }

        public int? ResonanceFrequency {
            get;
            set;
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ResonanceFrequencySpecified {
            get {
                return this.ResonanceFrequency.HasValue;
            }
        }

        /// <summary>
        /// ToImpTympResultType turns a TympResultType named Undefined into null, which leaves this
        /// element out through ResultSpecified.
        /// </summary>
        public TympanogramResult_Type? Result {
            get;
            set;
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ResultSpecified {
            get {
                return this.Result.HasValue;
            }
        }

        public TympanogramMeasurementConditions_Type MeasurementCondition {
            get;
            set;
        }

        public StaticAdmittance_Type StaticAdmittance {
            get;
            set;
        }
    }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://www.himsa.com/Measurement/Admittance/501")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class AdmittanceCurve_Type {
        /// <summary>
        /// Holds one child whose element name selects the runtime type: reading Calculated creates
        /// an AdmittanceCurve_TypeCalculated and Measured creates an AdmittanceCurve_TypeMeasured,
        /// while writing picks the element name from Item's runtime type.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("Calculated", typeof(AdmittanceCurve_TypeCalculated))]
        [System.Xml.Serialization.XmlElementAttribute("Measured", typeof(AdmittanceCurve_TypeMeasured))]
        public object Item {
            get; set;
        }
    }

    /// <summary>
    /// AnonymousType marks this as the inline type of the Calculated element rather than a named
    /// schema type.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace = "http://www.himsa.com/Measurement/Admittance/501")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class AdmittanceCurve_TypeCalculated {
        
        /// <summary>
        /// Written as a CalculatedAdmittancePoints wrapper containing one Pt element per point;
        /// IsNullable=false means null entries are not written as xsi:nil elements.
        /// </summary>
        [System.Xml.Serialization.XmlArrayItemAttribute("Pt", IsNullable=false)]
        public AdmittanceValuePointCalculated_Type[] CalculatedAdmittancePoints {
            get;
            set;
        }
        
        public AdmittanceUnitCalculated_Type CalculatedAdmittanceUnit {
            get;
            set;
        }
    }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://www.himsa.com/Measurement/Admittance/501")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class AdmittanceValuePointCalculated_Type {
        
        /// <summary>
        /// Pressure and Y are non-nullable, so every point writes both, as 0 if never set.
        /// </summary>
        public int Pressure {
            get;
            set;
        }
        
        public decimal Y {
            get;
            set;
        }
    }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://www.himsa.com/Measurement/Admittance/501")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class MeasurementNotes_Type {
        public string TympanometerMakeModel {
            get;
            set;
        }

        public string TympanometerSerialNumber {
            get;
            set;
        }

        /// <summary>
        /// A nullable DateTime that is written only when it has a value, through the method below.
        /// </summary>
        public System.Nullable<System.DateTime> TympanometerLastCalibration {
            get;
            set;
        }

        /// <summary>
        /// XmlSerializer calls this before writing TympanometerLastCalibration; it does the job of
        /// a Specified property, but being a method it affects only writing, not reading.
        /// </summary>
        public bool ShouldSerializeTympanometerLastCalibration() {
            return this.TympanometerLastCalibration.HasValue;
        }

        public Ear_Type? IsDeaf {
            get;
            set;
        }

        /// <summary>
        /// Omits IsDeaf while null, in the same way as the Specified properties of
        /// TympanogramTest_Type.
        /// </summary>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool IsDeafSpecified {
            get {
                return this.IsDeaf.HasValue;
            }
        }
    }

    /// <summary>
    /// One sample of a pressure trace: a decimal time and an integer pressure, both always written.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://www.himsa.com/Measurement/Admittance/501")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class PressurePoint_Type {
        public decimal Time {
            get;
            set;
        }
        
        public int Pressure {
            get;
            set;
        }
    }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://www.himsa.com/Measurement/Admittance/501")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class EustachianTubeFunctionPerforatedEarDrumTest {
        
        /// <summary>
        /// PressurePoint, OpenPoint and ClosePoint are flattened arrays: each entry becomes a
        /// sibling element of that name, so OpenPoint values 3 and 7 give two OpenPoint elements
        /// holding 3 and 7.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("PressurePoint")]
        public PressurePoint_Type[] PressurePoint {
            get;
            set;
        }
        
        [System.Xml.Serialization.XmlElementAttribute("OpenPoint")]
        public int[] OpenPoint {
            get;
            set;
        }
        
        [System.Xml.Serialization.XmlElementAttribute("ClosePoint")]
        public int[] ClosePoint {
            get;
            set;
        }
        
        public System.Nullable<decimal> TimeBase {
            get;
            set;
        }
        
        /// <summary>
        /// Omits TimeBase while it has no value.
        /// </summary>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool TimeBaseSpecified {
            get {
                return this.TimeBase.HasValue;
            }
        }
    }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://www.himsa.com/Measurement/Admittance/501")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class EustachianTubeFunctionIntactEarDrumTest {
        /// <summary>
        /// Each AdmittanceCurve element wraps one Calculated or Measured child, as
        /// AdmittanceCurve_Type defines; Pressure below is a flat run of integer elements.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("AdmittanceCurve")]
        public AdmittanceCurve_Type[] AdmittanceCurve {
            get;
            set;
        }
        
        [System.Xml.Serialization.XmlElementAttribute("Pressure")]
        public int[] Pressure {
            get;
            set;
        }
        
        public Admittance_Type CanalVolume {
            get;
            set;
        }
        
        public TympanogramMeasurementConditions_Type MeasurementCondition {
            get;
            set;
        }
    }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://www.himsa.com/Measurement/Admittance/501")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class Admittance_Type {
        /// <summary>
        /// Same choice pattern as AdmittanceCurve_Type for a single admittance value: Calculated
        /// maps to Admittance_TypeCalculated and Measured to Admittance_TypeMeasured.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("Calculated", typeof(Admittance_TypeCalculated))]
        [System.Xml.Serialization.XmlElementAttribute("Measured", typeof(Admittance_TypeMeasured))]
        public object Item {
            get; set;
        }
    }

    /// <summary>
    /// Anonymous type of the Calculated choice, pairing a calculated value with its unit; each is
    /// left out while null.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace = "http://www.himsa.com/Measurement/Admittance/501")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class Admittance_TypeCalculated {
        
        public AdmittanceValueCalculated_Type AdmittanceValueCalculated {
            get;
            set;
        }
        
        public AdmittanceUnitCalculated_Type CalculatedAdmittanceUnit {
            get;
            set;
        }
    }
}
