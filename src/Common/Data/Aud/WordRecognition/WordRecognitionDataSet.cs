/*
 * A list of word recognition curves whose TestId is always WordRecognition.
 */
using System.Collections.Generic;
using Common.Interfaces.Data;
using Common.Interfaces.Enums;

namespace Common.Data.Aud.WordRecognition
{
    public class WordRecognitionDataSet : List<WordRecognitionCurveData>, IDataSet
    {
        public TestId TestId => TestId.WordRecognition;
    }
}
