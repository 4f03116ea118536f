/*
 * A list of tympanogram curves tagged TestId.Tympanometry; CreateCurve returns a new empty curve
 * without adding it, so the caller must Add it.
 */
using System.Collections.Generic;
using Common.Interfaces.Data;
using Common.Interfaces.Enums;

namespace Common.Data.Impedance.Tympanometry
{
    public class TympDataSet : List<TympCurveData>, IDataSet
    {
        public TestId TestId => TestId.Tympanometry;

        public TympCurveData CreateCurve()
        {
            return new TympCurveData();
        }
    }
}
