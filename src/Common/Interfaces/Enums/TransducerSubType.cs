/*
 * Transducer subtype; Unknown is zero and is also the Transducer constructor's default.
 */
namespace Common.Interfaces.Enums
{
    public enum TransducerSubType
    {
        Unknown,
        AC,
        IP
    }
}
