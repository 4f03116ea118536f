/*
 * A probe curve type with no added members, used for battery current results.
 */
using Common.Data.Hit.Common;

namespace Common.Data.Hit.BatteryCurrent
{
    public class BatteryCurrentCurveData : HitProbeCurveData
    {
    }
}
