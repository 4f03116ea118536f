/*
 * Stores an attack/release measurement: the test conditions, output sampled over time for the
 * attack and release phases, and the timing values for each phase. The resolution of each phase is
 * worked out from its sample list every time it is read.
 */
using System.Collections.Generic;
using Common.Data.Hit.Common;
using Common.Interfaces.Core.Hit.Tests;

namespace Common.Data.Hit.AttackRelease
{
    public class AttackReleaseCurveData : IHitCurveData
    {
        public HitDataConditions Conditions { get; set; }
        public double LevelStep { get; set; }
        /// <summary>
        /// Both point lists are created with the object and can't be replaced, only filled.
        /// </summary>
        public List<AttackReleasePoint> AttackPoints { get; } = new List<AttackReleasePoint>();
        public List<AttackReleasePoint> ReleasePoints { get; } = new List<AttackReleasePoint>();
        public double AttackTime { get; set; }
        public double AttackStartTime { get; set; }
        public double ReleaseTime { get; set; }
        public double ReleaseStartTime { get; set; }
        public double AttackResolution => Resolution(AttackPoints);
        public double ReleaseResolution => Resolution(ReleasePoints);

        /// <summary>
        /// Uses the gap between the first two points for the whole list: times 0.0 and 0.5 give
        /// 0.5, and fewer than two points give 0.
        /// </summary>
        private static double Resolution(List<AttackReleasePoint> points)
        {
            return points.Count > 1 ? points[1].Time - points[0].Time : 0;
        }
    }
}
