/*
 * Threshold kinds; each alias shares its target's value, so SpeechDiscrimination is 3, UCL is 4
 * and MCL is 5.
 */
namespace Common.Interfaces.Enums
{
    public enum ThresholdType
    {
        Unknown,
        None,
        DB_HL,
        ToneThreshold = DB_HL,
        SpeechIntelligibility = DB_HL,
        SpeechDiscrimination,
        UCL,
        UncomfortableLevel = UCL,
        MCL,
        MostComfortableLevel = MCL
    }
}
