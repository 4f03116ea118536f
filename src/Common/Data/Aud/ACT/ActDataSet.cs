/*
 * Collects NCL curves as a plain list and reports TestId.Act as its fixed test identity.
 */
using System.Collections.Generic;
using Common.Interfaces.Data;
using Common.Interfaces.Enums;

namespace Common.Data.Aud.ACT
{
    public class ActDataSet : List<ActCurveData>, IDataSet
    {
        public TestId TestId => TestId.Act;
    }
}
