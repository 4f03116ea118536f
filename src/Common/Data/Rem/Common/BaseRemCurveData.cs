/*
 * Base for Rem curves, holding their conditions and a creation time.
 */
using System;

namespace Common.Data.Rem.Common
{
    public abstract class BaseRemCurveData
    {
        public const double LinkedDataTimeDifference = 1;

        /// <summary>
        /// Taken from the local clock when the object is built, unless the caller assigns another
        /// value.
        /// </summary>
        public DateTime CreateTime { get; set; } = DateTime.Now;
        public RemCurveConditions Conditions { get; set; }
    }
}
