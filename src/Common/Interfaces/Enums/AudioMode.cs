/*
 * Level reference of a curve; Unknown is the unset default, and IsSPL tests for SPL.
 */
namespace Common.Interfaces.Enums
{
    public enum AudioMode
    {
        Unknown,
        HL,
        SPL
    }
}
