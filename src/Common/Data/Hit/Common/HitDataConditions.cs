/*
 * Signal, output, level, frequency and hearing aid settings of a Hit test curve; a null Level or
 * Frequency means that value was not set.
 */
using Common.Interfaces.Core.Hit;

namespace Common.Data.Hit.Common
{
    public class HitDataConditions
    {
        public HitSignalType SignalType { get; set; }
        public HitOutputType OutputType { get; set; }
        public double? Level { get; set; }
        public int? Frequency { get; set; }
        public HearingAidInfo HearingAidInfo { get; set; }
        public bool RealEarCouplerUsed { get; set; }
    }
}
