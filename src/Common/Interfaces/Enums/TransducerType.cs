/*
 * Transducer kinds, with Undefined as zero and the unset default.
 */
namespace Common.Interfaces.Enums
{
    public enum TransducerType
    {
        Undefined,
        Insert,
        Bone,
        Free
    }
}
