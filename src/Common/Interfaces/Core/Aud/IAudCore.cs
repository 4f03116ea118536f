/*
 * Exposes the transducer manager through which transducers are listed, found and added.
 */
namespace Common.Interfaces.Core.Aud
{
    public interface IAudCore
    {
        ITransducerManager TransducerManager { get; }
    }
}
