/*
 * A mutable frequency, input and output triple used by Hit and Rem curves.
 */
namespace Common.Interfaces.Core.Common
{
    public class ProbePoint
    {
        /// <summary>
        /// Leaves all three values at 0 for callers that fill them in afterwards.
        /// </summary>
        public ProbePoint()
        {
        }

        public ProbePoint(int frequency, double input, double output)
        {
            Frequency = frequency;
            Input = input;
            Output = output;
        }

        public int Frequency { get; set; }
        public double Input { get; set; }
        public double Output { get; set; }
    }
}
