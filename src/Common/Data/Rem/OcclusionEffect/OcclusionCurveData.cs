/*
 * An occlusion effect curve holding two probe point arrays, ReurPoints and ReorPoints.
 */
using Common.Data.Rem.Common;
using Common.Interfaces.Core.Common;

namespace Common.Data.Rem.OcclusionEffect
{
    public class OcclusionCurveData : BaseRemCurveData
    {
        public ProbePoint[] ReurPoints { get; set; }
        public ProbePoint[] ReorPoints { get; set; }
        /// <summary>
        /// A null array counts as length 0, so the curve is empty only when each array is null or
        /// empty.
        /// </summary>
        public bool IsEmpty => (ReurPoints?.Length ?? 0) == 0 && (ReorPoints?.Length ?? 0) == 0;
    }
}
