/*
 * One speech test level that is also the list of word results scored at it, with a status, an
 * optional masking level and an optional fixed score and word count.
 */
using System.Collections.Generic;
using Common.Interfaces.Enums;

namespace Common.Data.Aud.Speech
{
    public class SpeechDataPoint : List<WordResult>
    {
        public int Level { get; set; }
        public AudStatus Status { get; set; }
        public int? MaskingLevel { get; set; }
        /// <summary>
        /// As with audiometry points, only a null MaskingLevel means unmasked, so 0 counts as
        /// masked.
        /// </summary>
        public bool IsMasked => MaskingLevel != null;
        public double? FixedScore { get; set; }
        public int? FixedWordCount { get; set; }
    }
}
