/*
 * A tympanogram point at one pressure, built from a real part and an optional imaginary part;
 * Phase is fixed at construction, while the real part stays settable.
 */
using System;

namespace Common.Data.Impedance.Tympanometry
{
    public class TympDataPoint
    {
        private readonly double m_imaginary;

        /// <summary>
        /// Treats the single value as a real part with a zero imaginary part, so Phase is 0 and
        /// CalcModulus returns the absolute value of the current Impedance, e.g. 2 for -2.
        /// </summary>
        public TympDataPoint(int pressure, double admittance) : this(pressure, admittance, 0)
        {
        }

        public TympDataPoint(int pressure, double real, double imaginary)
        {
            Pressure = pressure;
            Impedance = real;
            m_imaginary = imaginary;
            // Phase is 0 whenever imaginary is exactly 0, whatever the sign of real; otherwise
            // real 3 and imaginary 4 give Atan2(4, 3), about 0.927 radians.
            Phase = imaginary == 0 ? 0 : Math.Atan2(imaginary, real);
        }

        public int Pressure { get; }
        public double Impedance { get; set; }
        public double Phase { get; }

        /// <summary>
        /// Combines the current Impedance with the stored imaginary part, so 3 and 4 give 5;
        /// changing Impedance later changes this result but not Phase.
        /// </summary>
        public double CalcModulus()
        {
            return Math.Sqrt(Impedance * Impedance + m_imaginary * m_imaginary);
        }
    }
}
