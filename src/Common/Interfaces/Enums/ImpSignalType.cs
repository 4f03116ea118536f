/*
 * Reflex stimulus kinds; Tone and Noise are aliases equal to PureTone and NarrowBandNoise.
 */
namespace Common.Interfaces.Enums
{
    public enum ImpSignalType
    {
        Unknown,
        PureTone,
        MultiTone,
        NarrowBandNoise,
        BroadBandNoise,
        LowPassNoise,
        HighPassNoise,
        Tone = PureTone,
        Noise = NarrowBandNoise
    }
}
