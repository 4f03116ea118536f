/*
 * An immutable sample that pairs a time with the output measured at that time.
 */
namespace Common.Data.Hit.AttackRelease
{
    public class AttackReleasePoint
    {
        public AttackReleasePoint(double time, double output)
        {
            Time = time;
            Output = output;
        }

        public double Time { get; }
        public double Output { get; }
    }
}
