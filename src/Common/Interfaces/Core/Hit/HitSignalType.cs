/*
 * Signal kinds for Hit test conditions.
 */
namespace Common.Interfaces.Core.Hit
{
    public enum HitSignalType
    {
        Undefined,
        Tone,
        Warble,
        WhiteNoise,
        PinkNoise,
        FilteredSpeechNoise,
        SpeechIntelligibilityIndex,
        Chirp,
        WideBand,
        UserDefined1,
        UserDefined2,
        User2,
        User3,
        /// <summary>
        /// An alias with FilteredSpeechNoise's value, so the two compare equal and ToString may
        /// return either name.
        /// </summary>
        SpeechNoise = FilteredSpeechNoise
    }
}
