/*
 * Keeps an in-memory list of transducers that can be searched by id and extended. The list starts
 * as a copy of the sequence given to the constructor.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Common.Interfaces.Enums;

namespace Common.Interfaces.Core.Aud
{
    public class TransducerManager : ITransducerManager
    {
        private readonly List<ITransducer> m_transducers;

        public TransducerManager(IEnumerable<ITransducer> transducers)
        {
            // ToList copies the sequence, so later changes to the caller's collection don't reach
            // this list; a null sequence throws ArgumentNullException.
            m_transducers = transducers.ToList();
        }

        /// <summary>
        /// Returns the internal list itself, so transducers added later by CreateTransducer also
        /// appear to callers holding this sequence.
        /// </summary>
        public IEnumerable<ITransducer> Transducers => m_transducers;

        public ITransducer FindTransducer(string id)
        {
            // The match is ordinal and ignores case, so "abc" finds an id stored as "ABC"; the
            // first match is returned, or null when none matches.
            return m_transducers.FirstOrDefault(n => string.Equals(n.Id, id, StringComparison.OrdinalIgnoreCase));
        }

        public ITransducer CreateTransducer(string name, TransducerType type, TransducerSubType subType)
        {
            // Ids are not checked for duplicates: a second transducer whose id differs only by
            // case is still added, but FindTransducer keeps returning the earlier one.
            var transducer = new Transducer(name, type, subType);
            m_transducers.Add(transducer);
            return transducer;
        }
    }
}
