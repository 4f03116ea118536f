/*
 * A list of occlusion curves whose TestId is always Reoe.
 */
using System.Collections.Generic;
using Common.Interfaces.Data;
using Common.Interfaces.Enums;

namespace Common.Data.Rem.OcclusionEffect
{
    public class OcclusionDataSet : List<OcclusionCurveData>, IDataSet
    {
        public TestId TestId => TestId.Reoe;
    }
}
