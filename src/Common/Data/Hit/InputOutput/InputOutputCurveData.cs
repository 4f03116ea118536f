/*
 * A probe curve whose Frequency is read from its conditions and falls back to 0 when Conditions or
 * Conditions.Frequency is null.
 */
using Common.Data.Hit.Common;

namespace Common.Data.Hit.InputOutput
{
    public class InputOutputCurveData : HitProbeCurveData
    {
        public int Frequency => Conditions?.Frequency ?? 0;
    }
}
