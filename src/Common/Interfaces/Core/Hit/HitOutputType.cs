/*
 * Output routes for Hit tests; Undefined is the default for an unset value.
 */
namespace Common.Interfaces.Core.Hit
{
    public enum HitOutputType
    {
        Undefined,
        InternalBox,
        InternalBoxInductionCoil
    }
}
