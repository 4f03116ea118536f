/*
 * A list of Recd curves whose TestId is always Recd.
 */
using System.Collections.Generic;
using Common.Interfaces.Data;
using Common.Interfaces.Enums;

namespace Common.Data.Rem.Recd
{
    public class RecdDataSet : List<RecdCurveData>, IDataSet
    {
        public TestId TestId => TestId.Recd;
    }
}
