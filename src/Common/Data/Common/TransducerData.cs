/*
 * Pairs a transducer with an ear side and never changes either one after construction; the side
 * defaults to Undefined.
 */
using Common.Interfaces.Core.Aud;
using Common.Interfaces.Enums;

namespace Common.Data.Common
{
    public class TransducerData
    {
        public TransducerData(ITransducer transducer, Earside earside = Earside.Undefined)
        {
            Transducer = transducer;
            Earside = earside;
        }

        public ITransducer Transducer { get; }
        public Earside Earside { get; }
    }
}
