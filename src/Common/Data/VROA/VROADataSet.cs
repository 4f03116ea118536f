/*
 * Reuses audiometry curves for VROA results, tagged TestId.VROA instead of Audiometry.
 */
using System.Collections.Generic;
using Common.Data.Aud.Audiometry;
using Common.Interfaces.Data;
using Common.Interfaces.Enums;

namespace Common.Data.VROA
{
    public class VROADataSet : List<AudiometryCurveData>, IDataSet
    {
        public TestId TestId => TestId.VROA;
    }
}
