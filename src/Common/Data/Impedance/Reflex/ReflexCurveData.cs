/*
 * One reflex response at a stimulus level: a time series of ReflexDataPoint values, plus its
 * status and maximum impedance level.
 */
using System.Collections.Generic;
using Common.Interfaces.Enums;

namespace Common.Data.Impedance.Reflex
{
    public class ReflexCurveData : List<ReflexDataPoint>
    {
        public int Level { get; set; }
        public ReflexStatus Status { get; set; }
        public double MaxImpedanceLevel { get; set; }
    }
}
