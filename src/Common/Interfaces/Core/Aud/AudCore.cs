/*
 * Builds a TransducerManager from the transducers passed in; a call with no arguments gives an
 * empty manager.
 */
namespace Common.Interfaces.Core.Aud
{
    public class AudCore : IAudCore
    {
        public AudCore(params ITransducer[] transducers)
        {
            TransducerManager = new TransducerManager(transducers);
        }

        public ITransducerManager TransducerManager { get; }
    }
}
