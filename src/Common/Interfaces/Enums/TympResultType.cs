/*
 * Tympanogram result classes; NotTested and Undetermined are aliases of None (0), so A starts at
 * 1.
 */
namespace Common.Interfaces.Enums
{
    public enum TympResultType
    {
        None,
        NotTested = None,
        Undetermined = None,
        A,
        AD,
        AS,
        B,
        B1,
        B2,
        BHigh,
        BLow,
        C,
        D,
        E
    }
}
