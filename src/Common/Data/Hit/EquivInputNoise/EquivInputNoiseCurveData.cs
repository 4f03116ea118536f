/*
 * A probe curve that also carries a single equivalent noise value.
 */
using Common.Data.Hit.Common;

namespace Common.Data.Hit.EquivInputNoise
{
    public class EquivInputNoiseCurveData : HitProbeCurveData
    {
        public double EquivNoise { get; set; }
    }
}
