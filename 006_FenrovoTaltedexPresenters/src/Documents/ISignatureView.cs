/*
 * Presentation view contract that reports whether a signature exists and saves it asynchronously
 * with a Boolean result.
 */
using System;
using System.Threading.Tasks;
using Fenrovo.CompactFramework.Presentation;

namespace Fenrovo.Taltedex.Presenters.Documents
{
    public interface ISignatureView: IPresentationView
    {
        Boolean HasSignature { get; }

        Task<Boolean> SaveSignature();
    }
}
