/*
 * Output kinds AC, BC and FF, with Undefined as the zero default.
 */
namespace Common.Interfaces.Enums
{
    public enum OutputType
    {
        Undefined,
        AC,
        BC,
        FF
    }
}
