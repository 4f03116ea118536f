/*
 * An immutable ITransducer whose subtype defaults to Unknown.
 */
using Common.Interfaces.Enums;

namespace Common.Interfaces.Core.Aud
{
    public class Transducer : ITransducer
    {
        public Transducer(string id, TransducerType type, TransducerSubType subType = TransducerSubType.Unknown)
        {
            Id = id;
            Type = type;
            SubType = subType;
        }

        public string Id { get; }
        public TransducerType Type { get; }
        public TransducerSubType SubType { get; }
        /// <summary>
        /// The short name is just the id, the same string FindTransducer compares against.
        /// </summary>
        public string ShortLocalName => Id;
    }
}
