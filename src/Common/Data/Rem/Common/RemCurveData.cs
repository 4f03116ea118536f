/*
 * A Rem curve whose results are a plain probe point array, which may be null.
 */
using Common.Interfaces.Core.Common;

namespace Common.Data.Rem.Common
{
    public class RemCurveData : BaseRemCurveData
    {
        public ProbePoint[] Points { get; set; }
    }
}
