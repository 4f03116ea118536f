/*
 * One reflex sample: an integer time and the impedance measured at it.
 */
namespace Common.Data.Impedance.Reflex
{
    public class ReflexDataPoint
    {
        public int Time { get; set; }
        public double Impedance { get; set; }
    }
}
