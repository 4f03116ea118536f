/*
 * Lets callers read and set a curve's signal, masking, ear and transducer settings without knowing
 * its point type; BaseAudiometryMaskedCurveData implements it for audiometry and speech curves.
 */
using Common.Data.Common;
using Common.Interfaces.Enums;

namespace Common.Data.Aud.Common
{
    public interface IBaseAudiometryMaskedCurveData
    {
        SignalType Signal { get; set; }
        bool IsPulsed { get; set; }
        SignalType MaskingSignal { get; set; }
        AudioMode AudioMode { get; set; }
        Earside Earside { get; set; }
        TransducerData TransducerData { get; set; }
        Earside MaskingEarside { get; set; }
        TransducerData MaskingTransducerData { get; set; }
        bool IsAided { get; set; }
        bool HaveMasked { get; }
    }
}
