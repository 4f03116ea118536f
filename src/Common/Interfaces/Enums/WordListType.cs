/*
 * Word-list categories for speech curves; Unknown is 0, so an unset SpeechCurveData.WordListType
 * reads as Unknown.
 */
namespace Common.Interfaces.Enums
{
    public enum WordListType
    {
        Unknown,
        MonoSyllabicWords,
        MultiSyllabicWords,
        DichoticWords,
        Freiburger,
        Reim,
        Numerals,
        SpondaicWords,
        ConversationalSpeech,
        PhoneticallyBalanced,
        SentenceMaterial,
        BodyParts,
        User1,
        User2,
        User3
    }
}
