/*
 * A list of Hit curves whose TestId is passed in at construction, so one generic type serves
 * several tests; the type constraint admits only IHitCurveData types.
 */
using System.Collections.Generic;
using Common.Interfaces.Core.Hit.Tests;
using Common.Interfaces.Data;
using Common.Interfaces.Enums;

namespace Common.Data.Hit.Common
{
    public class HitDataSet<T> : List<T>, IDataSet where T : IHitCurveData
    {
        public HitDataSet(TestId testId)
        {
            TestId = testId;
        }

        public TestId TestId { get; }
    }
}
