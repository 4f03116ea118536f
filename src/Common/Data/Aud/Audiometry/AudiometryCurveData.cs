/*
 * An audiometry curve whose HaveMasked is true once any point has a masking level; an empty curve
 * reports false.
 */
using System.Linq;
using Common.Data.Aud.Common;

namespace Common.Data.Aud.Audiometry
{
    public class AudiometryCurveData : BaseAudiometryMaskedCurveData<AudiometryDataPoint>
    {
        public override bool HaveMasked => this.Any(n => n.IsMasked);
    }
}
