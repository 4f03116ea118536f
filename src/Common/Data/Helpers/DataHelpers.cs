/*
 * Extension helpers that turn nullable doubles into nullable ints and test enum values for the
 * threshold, status, mode and reflex cases that other code branches on.
 */
using Common.Interfaces.Enums;

namespace Common.Data.Helpers
{
    public static class DataHelpers
    {
        /// <summary>
        /// A null value stays null. Otherwise the cast truncates toward zero, so 2.9 gives 2 and
        /// -2.9 gives -2; in an unchecked context, values outside the int range give an unspecified
        /// result.
        /// </summary>
        public static int? ToInt(this double? value)
        {
            return (int?)value;
        }

        public static Earside ToMaskingEarside(this Earside earside, Earside maskingOutputEarside)
        {
            return maskingOutputEarside;
        }

        public static Earside FromMaskingEarside(this Earside earside, Earside maskingEarside)
        {
            return maskingEarside;
        }

        public static bool IsThreshold(this ThresholdType type) => type == ThresholdType.DB_HL;

        /// <summary>
        /// ToneThreshold and SpeechIntelligibility are aliases of DB_HL, so they pass this test as
        /// well as IsThreshold.
        /// </summary>
        public static bool IsLikeThreshold(this ThresholdType type) => type.IsThreshold();

        public static bool IsSDT(this ThresholdType type) => type == ThresholdType.SpeechDiscrimination;

        public static bool IsUcl(this ThresholdType type) => type == ThresholdType.UCL;

        public static bool IsMcl(this ThresholdType type) => type == ThresholdType.MCL;

        public static bool IsSPL(this AudioMode mode) => mode == AudioMode.SPL;

        /// <summary>
        /// Heard is an alias of Normal, so it also counts as valid here.
        /// </summary>
        public static bool IsLikeValid(this AudStatus status) => status == AudStatus.Unres || status == AudStatus.Normal;

        /// <summary>
        /// Detected is an alias of Found, so it passes too.
        /// </summary>
        public static bool IsFound(this ReflexStatus status) => status == ReflexStatus.Found;
    }
}
