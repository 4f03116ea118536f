/*
 * Output routes for Rem conditions; Unknown is the zero default.
 */
namespace Common.Interfaces.Enums
{
    public enum RemOutputType
    {
        Unknown,
        FreeField,
        InternalBox,
        InternalBoxCoil,
        AirConduction
    }
}
