/*
 * Ear side; Undefined is 0, so it is the default for unset fields.
 */
namespace Common.Interfaces.Enums
{
    public enum Earside
    {
        Undefined,
        Left,
        Right,
        Binaural
    }
}
