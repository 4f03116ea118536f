/*
 * Reflex result; Detected and NotDetected are aliases of Found and NotFound, and NotSet is the
 * default.
 */
namespace Common.Interfaces.Enums
{
    public enum ReflexStatus
    {
        NotSet,
        Found,
        NotFound,
        Detected = Found,
        NotDetected = NotFound
    }
}
