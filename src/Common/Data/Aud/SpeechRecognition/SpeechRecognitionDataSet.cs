/*
 * A list of speech recognition curves whose test identity is fixed to TestId.SpeechRecognition.
 */
using System.Collections.Generic;
using Common.Interfaces.Data;
using Common.Interfaces.Enums;

namespace Common.Data.Aud.SpeechRecognition
{
    public class SpeechRecognitionDataSet : List<SpeechRecognitionCurveData>, IDataSet
    {
        public TestId TestId => TestId.SpeechRecognition;
    }
}
