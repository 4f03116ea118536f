/*
 * Audiometry point status; Heard is an alias of Normal, so NoResponse takes the value 2.
 */
namespace Common.Interfaces.Enums
{
    public enum AudStatus
    {
        Unres,
        Normal,
        Heard = Normal,
        NoResponse,
        NotMeasureable,
        DidNotTest,
        CouldNotTest
    }
}
