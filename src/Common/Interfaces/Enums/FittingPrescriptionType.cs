/*
 * Fitting prescription kinds; there is no unset member, so a default value reads as NAL.
 */
namespace Common.Interfaces.Enums
{
    public enum FittingPrescriptionType
    {
        NAL,
        NALNL2_POGO,
        POGOII,
        NAL_R7,
        NAL_RP,
        DSL_50_65,
        BERGER,
        HALF_GAIN,
        THIRD_GAIN
    }
}
