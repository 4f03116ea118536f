/*
 * A list of generic Rem curves whose TestId is chosen at construction, so one type serves several
 * Rem tests.
 */
using System.Collections.Generic;
using Common.Data.Rem.Common;
using Common.Interfaces.Data;
using Common.Interfaces.Enums;

namespace Common.Data.Rem.ReXr
{
    public class ReXrDataSet : List<RemCurveData>, IDataSet
    {
        public ReXrDataSet(TestId testId)
        {
            TestId = testId;
        }

        public TestId TestId { get; }
    }
}
