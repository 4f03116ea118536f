/*
 * Reflex output side; SameSideAsProbe and OppositeSideOfProbe are aliases of Ipsi and Contra.
 */
namespace Common.Interfaces.Enums
{
    public enum ImpOutputType
    {
        Unknown,
        Ipsi,
        Contra,
        SameSideAsProbe = Ipsi,
        OppositeSideOfProbe = Contra
    }
}
