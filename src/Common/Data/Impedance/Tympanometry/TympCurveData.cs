/*
 * One tympanogram sweep: its pressure points, plus an optional volume, compliance, gradient, sweep
 * speed and ear pressure, and a result class.
 */
using System.Collections.Generic;
using System.Linq;
using Common.Interfaces.Enums;

namespace Common.Data.Impedance.Tympanometry
{
    public class TympCurveData : List<TympDataPoint>
    {
        public double? Volume { get; set; }
        public double? Compliance { get; set; }
        public double? Gradient { get; set; }
        public double? SweepSpeed { get; set; }
        public int ProbeFrequency { get; set; }
        public int? EarPressure { get; set; }
        public TympResultType TympResultType { get; set; }

        /// <summary>
        /// Sets Compliance to the largest Impedance among the points. Enumerable.Max throws
        /// InvalidOperationException on an empty curve, so call this only after points are added,
        /// and call it again after any change.
        /// </summary>
        public void CalculateCompliance()
        {
            Compliance = this.Max(n => n.Impedance);
        }
    }
}
