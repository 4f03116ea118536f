/*
 * Battery sizes for hearing aid info, with an extension that gives each value's name.
 */
namespace Common.Interfaces.Core.Hit
{
    public enum BatteryPill
    {
        Undefined,
        None,
        Battery312,
        Battery13,
        Battery230,
        Battery675,
        User1,
        User2,
        User3
    }

    public static class BatteryPillExtensions
    {
        /// <summary>
        /// Returns the member name as written, e.g. "Battery312"; no two members share a value, so
        /// each name is unambiguous.
        /// </summary>
        public static string NoahName(this BatteryPill batteryPill)
        {
            return batteryPill.ToString();
        }
    }
}
