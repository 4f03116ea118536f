/*
 * One scored word, carrying only its numeric weight.
 */
namespace Common.Data.Aud.Speech
{
    public class WordResult
    {
        public double Weight { get; set; }
    }
}
