/*
 * An immutable battery current reading at one frequency; both values are fixed at construction.
 */
namespace Common.Data.Hit.BatteryCurrent
{
    public class BatteryCurrentPoint
    {
        public BatteryCurrentPoint(int frequency, double current)
        {
            Frequency = frequency;
            Current = current;
        }

        public int Frequency { get; }
        public double Current { get; }
    }
}
