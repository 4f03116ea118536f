/*
 * The shared face of result sets: the test each set belongs to, given as a TestId.
 */
using Common.Interfaces.Enums;

namespace Common.Interfaces.Data
{
    public interface IDataSet
    {
        TestId TestId { get; }
    }
}
