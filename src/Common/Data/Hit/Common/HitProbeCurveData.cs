/*
 * Base Hit curve holding its conditions and an array of probe points; either may be null until it
 * is set.
 */
using Common.Interfaces.Core.Common;
using Common.Interfaces.Core.Hit.Tests;

namespace Common.Data.Hit.Common
{
    public class HitProbeCurveData : IHitCurveData
    {
        public HitDataConditions Conditions { get; set; }
        public ProbePoint[] Points { get; set; }
    }
}
