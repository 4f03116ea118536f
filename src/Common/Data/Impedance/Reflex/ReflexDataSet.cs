/*
 * Top of the reflex data tree; it lists lines and fixes TestId to Reflex.
 */
using System.Collections.Generic;
using Common.Interfaces.Data;
using Common.Interfaces.Enums;

namespace Common.Data.Impedance.Reflex
{
    public class ReflexDataSet : List<ReflexDataLine>, IDataSet
    {
        public TestId TestId => TestId.Reflex;
    }
}
