/*
 * A speech curve type with no added members, so word recognition has its own curve type.
 */
using Common.Data.Aud.Speech;

namespace Common.Data.Aud.WordRecognition
{
    public class WordRecognitionCurveData : SpeechCurveData
    {
    }
}
