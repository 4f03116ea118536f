/*
 * Lists transducers, finds one by id and creates new ones; TransducerManager implements it with a
 * case-insensitive lookup.
 */
using System.Collections.Generic;
using Common.Interfaces.Enums;

namespace Common.Interfaces.Core.Aud
{
    public interface ITransducerManager
    {
        IEnumerable<ITransducer> Transducers { get; }
        ITransducer FindTransducer(string id);
        ITransducer CreateTransducer(string name, TransducerType type, TransducerSubType subType);
    }
}
