/*
 * Resamples a measured frequency response onto fractional-octave bands. CalcBins must run first:
 * it fills the shared bin list with band centres and upper edges, first below 125 Hz and then
 * upward. Calc then walks the points, which must be sorted by ascending frequency, in a single
 * pass. For each bin it sums input and output levels as power and converts the sums back to dB.
 * BandsPerOctave estimates the band resolution of existing data from its point density.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Common.Data.Rem.Common;
using Common.Interfaces.Core.Common;

namespace NoahData
{
    public class OctaveRecalculations
    {
        public OctaveRecalculations()
        {

        }
       
        #region ==================== Методы

        public static int BandsPerOctave(ProbePoint[] points)
        {
            double log2(double val) => Math.Log(val) / Math.Log(2);

            // Uses the first and last points as the frequency span, so the points must be in
            // ascending order.
            double octaves = log2(points.Last().Frequency / (double)points.First().Frequency);
            // Takes points per octave, divides by three, rounds the log2 up and gives three times
            // that power of two, truncated to int. For example, 37 points from 125 to 8000 Hz span
            // 6 octaves: 37/6/3 ≈ 2.06, log2 ≈ 1.04, the ceiling is 2, and the result is 3·4 = 12.
            return (int)(3 * Math.Pow(2, Math.Ceiling(log2(points.Length / octaves / 3))));
        }

        public static int BandsPerOctave(RemCurveData curve)
        {
            return BandsPerOctave(curve.Points);
        }

        /// <summary>
        /// Пересчитать интервалы частот по 
        /// </summary>
        /// <param name="BandsPerOctave">Количество (обязательно 3, 6, 12, 24, 48)</param> 
        public bool CalcBins(int BandsPerOctave, int minFreq, int maxFreq)
        {
            m_bins.Clear();
            // Doubles the resolution so that even indexes are band centres and odd indexes are
            // upper edges. With 3 bands, the centre at index 0 is 125 and the edge at index 1 is
            // 125·2^(1/6) ≈ 140.
            int bandsPerOctave = BandsPerOctave * 2;
            if (minFreq < 125)
            {
                // Starts one band below 125 Hz and steps down, inserting at the front so the list
                // stays ascending. The loop stops at minFreq or when rounding reaches 0.
                int index = -2;
                while (true)
                {
                    Bin bin = new Bin() { Center = Index2Frequency(index, bandsPerOctave) };
                    if (bin.Center < minFreq || bin.Center == 0)
                    {
                        break;
                    }

                    bin.High = Index2Frequency(index + 1, bandsPerOctave);
                    m_bins.Insert(0, bin);
                    index -= 2;
                }
                if (m_bins.Count != 0 && m_bins.First().Center > minFreq)
                {
                    // Stretches the lowest centre down to minFreq, since the loop only keeps
                    // centres at or above it.
                    m_bins.First().Center = minFreq;
                }
                // The upward pass then starts exactly at 125, so the 125 Hz band is not produced
                // twice.
                minFreq = 125;
            }

            int indexUp = 0;
            while (true)
            {
                // When minFreq is 125 or more, the grid is anchored at minFreq instead of 125.
                Bin bin = new Bin() { Center = Index2Frequency(indexUp, bandsPerOctave, minFreq) };
                if (bin.Center > maxFreq)
                {
                    break;
                }

                if (bin.Center >= minFreq)
                {
                    bin.High = Index2Frequency(indexUp + 1, bandsPerOctave, minFreq);
                    m_bins.Add(bin);
                }
                indexUp += 2;
            }
            // Returns false when no centre fits, for example when maxFreq is below minFreq.
            return m_bins.Any();
        }


        static int Index2Frequency(int index, int bandsPerOctave = 24, int startFrequency = 125) =>
            (int)Math.Round(startFrequency * Math.Pow(2, (double)index / bandsPerOctave));

        public IEnumerable<ProbePoint> Calc(ProbePoint[] points, bool normalize)
        {
            // Returns null for empty input or when CalcBins has not produced any bins.
            if (points == null || points.Length == 0 || m_bins.Count == 0)
            {
                return null;
            }

            List<ProbePoint> result = new List<ProbePoint>();

            int low = 0, high;
            for (int i = 0; i < m_bins.Count; i++)
            {
                Bin bin = m_bins[i];

                double input_sum = 0;
                int count = 0;
                int first = low;
                high = low;

                while (high < points.Length && points[high].Frequency <= bin.High)
                {
                    input_sum += Db2Pow(points[high].Input);
                    high++;
                    count++;
                }
                if (count > 0)
                {
                    // Adds one neighbour above the bin and, at the next check, the point just
                    // before it. Adjacent bins therefore share edge points. With points at 100,
                    // 125 and 160 Hz and a 140 Hz edge, the first bin sums all three.
                    if (high < points.Length)
                    {
                        input_sum += Db2Pow(points[high].Input);
                        count++;
                    }
                    if (first != 0)
                    {
                        input_sum += Db2Pow(points[first - 1].Input);
                        count++;
                    }
                }
                if (count != 0)
                {
                    // Without normalize the result is total power; with it, the result is mean
                    // power.
                    if (normalize)
                        input_sum /= count;
                    input_sum = Pow2db(input_sum);

                    double output_sum = 0;
                    count = 0;
                    // Repeats the same scan for Output and advances low, so the next bin starts
                    // after these points.
                    while (low < points.Length && points[low].Frequency <= bin.High)
                    {
                        output_sum += Db2Pow(points[low].Output);
                        low++;
                        count++;
                    }
                    if (count > 0)
                    {
                        if (low < points.Length)
                        {
                            output_sum += Db2Pow(points[low].Output);
                            count++;
                        }
                        if (first != 0)
                        {
                            output_sum += Db2Pow(points[first - 1].Output);
                            count++;
                        }
                    }
                    if (count != 0)
                    {
                        if (normalize)
                            output_sum /= count;
                        output_sum = Pow2db(output_sum);

                        result.Add(new ProbePoint(bin.Center, input_sum, output_sum));
                    }
                }
            }

            return result;
        }

        public IEnumerable<ProbePoint> Calc(RemCurveData remDataCurve, bool normalize)
        {
            if (remDataCurve == null || m_bins.Count == 0)
            {
                return null;
            }
            return Calc(remDataCurve.Points, normalize);
        }

        #endregion

        #region ==================== Закрытые методы

        double Db2Pow(double value) => Math.Pow(10.0, value / 10.0);

        /// <summary>
        /// Non-positive power maps to a -120 dB floor instead of the log of zero.
        /// </summary>
        double Pow2db(double value) => value <= 0 ? -120 : 10.0 * Math.Log10(value);


        #endregion

        #region ==================== Закрытые данные

        /// <summary>
        /// Ascending band list, rebuilt by each CalcBins call and read by Calc.
        /// </summary>
        readonly List<Bin> m_bins = new List<Bin>();
        #endregion

        #region ==================== Доп. классы

        /// <summary>
        /// No lower edge is stored, because each bin's lower bound is where the previous bin's scan
        /// stopped.
        /// </summary>
        private class Bin
        {
            public int Center;
            public int High;
        }

        #endregion
    }

}
