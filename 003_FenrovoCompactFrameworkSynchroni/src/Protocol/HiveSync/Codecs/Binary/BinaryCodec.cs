/*
 * Turns HiveSync messages to and from bytes: each read parses a byte array or stream into a root
 * element named "HiveSync" and wraps it in a Message together with the operation object that
 * parsed it, and writing lets the message serialize itself.
 */
using System.IO;

namespace Fenrovo.CompactFramework.Synchronization.Protocol.HiveSync.Codecs.Binary
{
	public class BinaryCodec: MessagePackager
	{
		public BinaryCodec(int codePage) : base(codePage){}
		
		public override IMessageElement DecodeMessage(byte[] aMessage)
		{
			// Each call builds its own operation object with the codec's code page, so calls share
			// no parsing state.
			DOMOperationImpl op = new DOMOperationImpl(_codePage);
			return new Message(op,op.toElement(aMessage,"HiveSync"));
		}

		public override IMessageElement ReadMessageFromStream(Stream stream) {
			DOMOperationImpl op = new DOMOperationImpl(_codePage);
			return new Message(op,op.toElement(stream,"HiveSync"));
		}

		public override IMessageElement ReadMessageFromStream(byte[] buff) {
			DOMOperationImpl op = new DOMOperationImpl(_codePage);
			return new Message(op,op.toElement(buff,"HiveSync"));
		}

		public override void WriteMessageToStream(IMessageElement msg, Stream stream) {
			DOMOperationBase op = new DOMOperationImpl(_codePage);
			msg.ToStream(op,stream);
		}
	}
}
