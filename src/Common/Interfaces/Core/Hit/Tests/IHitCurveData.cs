/*
 * An empty marker interface that limits HitDataSet to Hit curve types.
 */
namespace Common.Interfaces.Core.Hit.Tests
{
    public interface IHitCurveData
    {
    }
}
