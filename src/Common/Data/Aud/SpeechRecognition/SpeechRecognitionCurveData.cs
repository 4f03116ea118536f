/*
 * A speech curve that also holds a CurrentDataPoint reference, which nothing here ties to the
 * curve's own items.
 */
using Common.Data.Aud.Speech;

namespace Common.Data.Aud.SpeechRecognition
{
    public class SpeechRecognitionCurveData : SpeechCurveData
    {
        public SpeechDataPoint CurrentDataPoint { get; set; }
    }
}
