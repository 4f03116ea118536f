/*
 * A speech curve of SpeechDataPoint items that names its word list type and list; HaveMasked is
 * true once any point has a masking level, and false when the curve is empty.
 */
using System.Linq;
using Common.Data.Aud.Common;
using Common.Interfaces.Enums;

namespace Common.Data.Aud.Speech
{
    public class SpeechCurveData : BaseAudiometryMaskedCurveData<SpeechDataPoint>
    {
        public WordListType WordListType { get; set; }
        public string ListName { get; set; }
        public override bool HaveMasked => this.Any(n => n.IsMasked);
    }
}
