/*
 * One audiometry measurement at a frequency: its level and status, plus optional masking values
 * and the unmasked level and status.
 */
using Common.Interfaces.Enums;

namespace Common.Data.Aud.Audiometry
{
    public class AudiometryDataPoint
    {
        public int Frequency { get; set; }
        public int Level { get; set; }
        public AudStatus Status { get; set; }
        public int? MaskingLevel { get; set; }
        public int UnmaskedLevel { get; set; }
        public AudStatus? UnmaskedStatus { get; set; }
        /// <summary>
        /// Only a null MaskingLevel means unmasked, so a MaskingLevel of 0 still counts as masked.
        /// </summary>
        public bool IsMasked => MaskingLevel != null;
    }
}
