/*
 * Holds one optional NCL value per curve; null means no value was set.
 */
namespace Common.Data.Aud.ACT
{
    public class ActCurveData
    {
        public double? NCL { get; set; }
    }
}
