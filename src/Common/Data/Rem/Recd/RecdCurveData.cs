/*
 * A Recd curve that keeps its points in a private array, which is set through SetRecdPoints and
 * read back through CalcRecdPoints.
 */
using Common.Data.Rem.Common;
using Common.Interfaces.Core.Common;

namespace Common.Data.Rem.Recd
{
    public class RecdCurveData : BaseRemCurveData
    {
        private ProbePoint[] m_recdPoints;

        /// <summary>
        /// Null and empty arrays both count as no data, so IsEmpty is true for either.
        /// </summary>
        public bool HaveRecd => m_recdPoints?.Length > 0;
        public bool IsEmpty => !HaveRecd;

        public void SetRecdPoints(ProbePoint[] points)
        {
            m_recdPoints = points;
        }

        /// <summary>
        /// Returns the stored array itself, or null if it was never set, so the caller shares that
        /// array with this curve.
        /// </summary>
        public ProbePoint[] CalcRecdPoints()
        {
            return m_recdPoints;
        }
    }
}
