/*
 * Optional battery type and voltage; null means the value was not set.
 */
namespace Common.Interfaces.Core.Hit
{
    public class HearingAidInfo
    {
        public BatteryPill? BatteryPill { get; set; }
        public double? Voltage { get; set; }
    }
}
