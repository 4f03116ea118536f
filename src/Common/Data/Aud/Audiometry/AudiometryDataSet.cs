/*
 * A list of audiometry curves tagged TestId.Audiometry, with a factory for new curves.
 */
using System.Collections.Generic;
using Common.Interfaces.Data;
using Common.Interfaces.Enums;

namespace Common.Data.Aud.Audiometry
{
    public class AudiometryDataSet : List<AudiometryCurveData>, IDataSet
    {
        public TestId TestId => TestId.Audiometry;

        /// <summary>
        /// Returns a fresh empty curve without adding it to this set, so the caller must Add it.
        /// </summary>
        public AudiometryCurveData CreateCurve()
        {
            return new AudiometryCurveData();
        }
    }
}
