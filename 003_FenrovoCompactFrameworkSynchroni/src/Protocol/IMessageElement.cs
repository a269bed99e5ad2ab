/*
 * Defines protocol message parts that write themselves to a stream through a DOMOperationBase
 * helper.
 */
using System.IO;

using Fenrovo.CompactFramework.Synchronization.Core;
using Fenrovo.CompactFramework.Synchronization.Protocol.HiveSync.Codecs;

namespace Fenrovo.CompactFramework.Synchronization.Protocol
{
    public interface IMessageElement
    {
        void ToStream(DOMOperationBase helper, Stream stream);
    }
}
