/*
 * Shared base for audiometry and speech curves. It is a list of points of any type, plus the
 * stimulus, masking, ear and transducer settings that apply to the whole curve. Each subclass
 * supplies HaveMasked from its own point type.
 */
using System.Collections.Generic;
using Common.Data.Common;
using Common.Interfaces.Enums;

namespace Common.Data.Aud.Common
{
    public abstract class BaseAudiometryMaskedCurveData<TPoint> : List<TPoint>, IBaseAudiometryMaskedCurveData
    {
        /// <summary>
        /// ThresholdType is not part of IBaseAudiometryMaskedCurveData, so code that holds only the
        /// interface can't read it.
        /// </summary>
        public ThresholdType ThresholdType { get; set; }
        public SignalType Signal { get; set; }
        public bool IsPulsed { get; set; }
        public SignalType MaskingSignal { get; set; }
        public AudioMode AudioMode { get; set; }
        /// <summary>
        /// This Earside and TransducerData.Earside are separate values, and nothing in this class
        /// keeps them equal.
        /// </summary>
        public Earside Earside { get; set; }
        public TransducerData TransducerData { get; set; }
        public Earside MaskingEarside { get; set; }
        public TransducerData MaskingTransducerData { get; set; }
        public bool IsAided { get; set; }
        public abstract bool HaveMasked { get; }
    }
}
