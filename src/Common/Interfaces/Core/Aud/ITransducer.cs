/*
 * Read-only description of a transducer: its id, type, subtype and short local name.
 */
using Common.Interfaces.Enums;

namespace Common.Interfaces.Core.Aud
{
    public interface ITransducer
    {
        string Id { get; }
        TransducerType Type { get; }
        TransducerSubType SubType { get; }
        string ShortLocalName { get; }
    }
}
