/*
 * Enumerations that XmlSerializer reads and writes under the tinnitus measurement XML namespace
 * named on each type. They cover match and inhibition outcomes, where the tinnitus is perceived
 * and how it behaves over time, the signal output route, the signal unit, the transducer model and
 * the signal kind. Each value is written as its member name unless an XmlEnumAttribute gives a
 * different spelling. No member has an explicit number, so each one's integer value is its
 * position, starting at zero.
 */
namespace NoahData.XSD.Tinnitus
{
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://www.himsa.com/measurement/Tinnitus/500")]
    public enum TinnitusMatchSucess_Type
    {
        /// <summary>
        /// Partial is first, so it is value 0 and is what an unset field of this type holds.
        /// </summary>
        Partial,

        Complete,

        NoResponse,

        CouldNotTest,
    }

    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://www.himsa.com/measurement/Tinnitus/500")]
    public enum TinnitusInhibitionSucess_Type
    {
        Partial,

        Complete,

        Combination,

        Exacerbation,

        NoResponse,

        CouldNotTest,
    }

    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://www.himsa.com/measurement/Tinnitus/500")]
    public enum TinnitusPerceptionLocation_Type
    {
        /// <summary>
        /// Central, not Unknown, is value 0 here, so an unset field reads as Central, while Unknown
        /// is value 5.
        /// </summary>
        Central,

        Binaural,

        MonauralRight,

        MonauralLeft,

        VariableLocation,

        Unknown,
    }

    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://www.himsa.com/measurement/Tinnitus/500")]
    public enum TinnitusTemporalCharacteristic_Type
    {
        Steady,

        Pulsatile,

        Fluctuating,

        Unknown,
    }

    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://www.himsa.com/measurement/Tinnitus/500")]
    public enum SignalOutput_Type
    {
        /// <summary>
        /// Unknown is value 0, so it is the default for an unset field of this type.
        /// </summary>
        Unknown,

        NoSignalOutput,

        AirConductorLeft,

        AirConductorRight,

        AirConductorBinaural,

        BoneConductorLeft,

        BoneConductorRight,

        BoneConductorBinaural,

        FreeFieldLeft,

        FreeFieldRight,

        FreeFieldBinaural,

        InsertPhoneLeft,

        InsertPhoneRight,

        InsertPhoneBinaural,
    }

    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://www.himsa.com/measurement/Tinnitus/500")]
    public enum SignalUnit_Type
    {
        HL,

        SL,

        SPL,

        ABS,
    }

    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://www.himsa.com/measurement/Tinnitus/500")]
    public enum Transducer_Type
    {
        Unknown,

        NoTransducer,

        Other,

        HearingInstrument,

        TDH39,

        HDA200,

        EARTONE3A,

        DT48,

        TDH49,

        B71,

        B72,

        Beoton,

        Holmberg,

        EARTONE5A,

        /// <summary>
        /// The XML text is "Eartone3A-ABR" because a hyphen can't appear in a C# identifier, and
        /// reading the spelling "Eartone3AABR" fails.
        /// </summary>
        [System.Xml.Serialization.XmlEnumAttribute("Eartone3A-ABR")]
        Eartone3AABR,

        TDH50,

        IP30,

        IP30_10Ohm,

        IP30_50Ohm,

        DD45,

        DD450,

        B81,

        DD65,

        DD65v2,

        Holmco_PD81,

        Holmco_PD95,

        HDA280,

        HDA300,

        /// <summary>
        /// In XML these two members are written as "BC-1" and "BC-2".
        /// </summary>
        [System.Xml.Serialization.XmlEnumAttribute("BC-1")]
        BC1,

        [System.Xml.Serialization.XmlEnumAttribute("BC-2")]
        BC2,
    }

    /// <summary>
    /// AnonymousType = true makes this an inline schema type with no name of its own, unlike the
    /// other enums here.
    /// </summary>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = "http://www.himsa.com/measurement/Tinnitus/500")]
    public enum Signal_Types
    {
        Undefined,

        NoSignal,

        Tone,

        Warble,

        NarrowBandNoise,

        TwoTone,

        WhiteNoise,

        PinkNoise,

        RainbowPassage,

        SpeechNoise,

        SpeechLike,

        LoudSpeech,

        OwnVoice,

        Icra2pb1f1mn,

        Icra3bsmnfn,

        Icra3bsmnmn,

        Icra6pbl,

        Icra6pbn,

        Icra6pbr,

        IcraUrgnml,

        IcraUrgnmn,

        IcraUrgnmr,

        SpeechNoiseILTASS,

        Aurins,

        ISTS,

        /// <summary>
        /// The XML text is "EUHA-MPO".
        /// </summary>
        [System.Xml.Serialization.XmlEnumAttribute("EUHA-MPO")]
        EUHAMPO,

        Other,
    }
}
