/*
 * A probe curve with its own Frequency and Thd values, kept apart from Conditions.Frequency.
 */
using Common.Data.Hit.Common;

namespace Common.Data.Hit.HarmonicDistortion
{
    public class HarmonicDistortionCurveData : HitProbeCurveData
    {
        public int Frequency { get; set; }
        public double Thd { get; set; }
    }
}
