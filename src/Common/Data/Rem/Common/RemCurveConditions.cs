/*
 * Stimulus and output settings for a Rem curve; a null SignalLevel or SignalFrequency means that
 * value was not set.
 */
using Common.Interfaces.Enums;

namespace Common.Data.Rem.Common
{
    public class RemCurveConditions
    {
        public SignalType SignalType { get; set; }
        public RemOutputType OutputType { get; set; }
        public double? SignalLevel { get; set; }
        public int? SignalFrequency { get; set; }
        public bool InCoupler { get; set; }
    }
}
