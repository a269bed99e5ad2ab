/*
 * Base for reading and writing HiveSync element trees, built around a code page that is fixed at
 * construction. Subclasses supply parsing into elements, child lookup, and the low-level writers.
 * The typed extract helpers share one pattern: find the child element, return the default when it
 * is missing, parse its text, and fall back to the default on any parse failure. toStream writes
 * an element by calling elementRepresentation with 0 before the content and 1 after it, or once
 * with 2 when there is no content.
 */
using System;
using System.IO;

namespace Fenrovo.CompactFramework.Synchronization.Protocol.HiveSync.Codecs
{
	public abstract class DOMOperationBase
	{
		private readonly int _codePage;
		
		public int CodePage {
			get { return _codePage; }
		}

		protected DOMOperationBase(int codePage)
		{
			_codePage = codePage;
		}
		
		public abstract IElement toElement(byte[] aMessage, string strElementName);
		public abstract IElement toElement(Stream stream, string strElementName);
		public abstract IElement extractElement (object eParent, string childName, bool isRequired);
		public abstract string extractElementText( object eParent, string childName, bool isRequired );
		/// <summary>
		/// A null child yields the default, whatever isRequired says, so what a required but
		/// missing child does is up to the subclass's extractElement. Boolean.Parse ignores case,
		/// so "true" and "False" parse, while "1" falls back to the default.
		/// </summary>
		public bool extractElementBool( object eParent, string childName, bool isRequired, bool bDefaultValue ) {
            IElement e = extractElement(eParent, childName, isRequired);
            if (e == null) return bDefaultValue;
            try { 
				return Boolean.Parse(e.Text);
			}
            catch (Exception ) {}
            return bDefaultValue;
		}
		
		public char extractElementChar( object eParent, string childName, bool isRequired, char cDefaultValue ) {
            IElement e = extractElement(eParent, childName, isRequired);
            if( e == null) return cDefaultValue;
            try {
				// Only the first character is kept, so "abc" gives 'a'. Empty text throws
				// IndexOutOfRangeException, which is caught and gives the default.
				return e.Text[0];
            }
            catch (Exception ) {}
            return cDefaultValue;
		}
		
		public double extractElementDouble( object eParent, string childName, bool isRequired, double dblDefaultValue ) {
            IElement e = extractElement(eParent, childName, isRequired);
            if (e == null) return dblDefaultValue;
            try {
				// Double.Parse uses the current culture, so whether "1.5" or "1,5" parses depends
				// on the device settings.
				return Double.Parse(e.Text);
			}
            catch (Exception ) {}
            return dblDefaultValue;
		}
		
		public Int16 extractElementShort( object eParent, string childName, bool isRequired, Int16 iDefaultValue ) {
            IElement e = extractElement(eParent, childName, isRequired);
            if( e == null) return iDefaultValue;
            try {
				// Out-of-range text such as "40000" throws OverflowException, which is caught and
				// returns the default.
				return Int16.Parse(e.Text);
            }
            catch (Exception ) {}
            return iDefaultValue;
		}
		
        public int extractElementInt (object eParent, string childName, bool isRequired, int iDefaultValue)			
		{
			IElement e = extractElement(eParent,childName,isRequired);
			if (e == null) return iDefaultValue;
			try { 
				return Int32.Parse(e.Text);
			}
			catch (Exception ) {}
			return iDefaultValue;
		}
		
		public UInt32 extractElementUInt( object eParent, string childName, bool isRequired, UInt32 iDefaultValue ) {
            IElement e = extractElement(eParent, childName, isRequired);
            if( e == null) return iDefaultValue;
            try { 
				return UInt32.Parse(e.Text);
			}
            catch (Exception ) {}
            return iDefaultValue;
		}
		
		public Int64 extractElementLong( object eParent, string childName, bool isRequired, Int64 lDefaultValue ) {
            IElement e = extractElement(eParent, childName, isRequired);
            if( e == null) return lDefaultValue;
            try {
				return Int64.Parse(e.Text);
			}
            catch (Exception ) {}
            return lDefaultValue;
		}
		
		public byte extractElementByte( object eParent, string childName, bool isRequired, byte nDefaultValue ) {
            IElement e = extractElement(eParent, childName, isRequired);
            if( e == null) return nDefaultValue;
            try {
				return Byte.Parse(e.Text);
			}
            catch (Exception ) {}
            return nDefaultValue;
		}

		public byte[] extractElementByteArray(object eParent, string childName, bool isRequired)
		{
			IElement e = extractElement(eParent, childName, isRequired);
			if (e == null) return null;
			try
			{
				// If Value is not a byte array, the cast throws and the method returns null, the
				// same result as a missing element.
				return (byte[]) e.Value;
			}
			catch (Exception ) {}
			return null;
		}
		
		public abstract void elementRepresentation( Stream ms, string strElementName, int iHow );
		
		public abstract void contentRepresentation( Stream ms, Object oContent );

		public virtual void toStream( string strElementName, object aContent, Stream stream ) {
			// Null content produces a single element written with code 2 and nothing else.
			if ( aContent == null ) {
				elementRepresentation(stream, strElementName, 2);
				return;
			}
			Type t = aContent.GetType();
			// An empty array of any element type is written like null.
			if ( (t.IsArray) && (((Array)aContent).Length == 0) ) {
				elementRepresentation(stream, strElementName, 2);
				return;
			}
				
			elementRepresentation(stream, strElementName, 0);
			
			// byte[] is tested before the general array branch, so raw bytes go out as one content
			// block rather than item by item.
			if (t.Equals(typeof(byte[])))
			{
				contentRepresentation(stream, aContent);
			}
			else if (t.IsArray) {
				// The cast to object[] relies on array covariance, so arrays of reference types
				// are walked item by item.
				foreach (object o in ((object[])aContent)) {
					try {
						((IMessageElement)o).ToStream(this, stream);
					}
					catch (InvalidCastException) {
						// An item that is not an IMessageElement is written as plain content.
						contentRepresentation(stream, o);
					}
				}
			}
			else if (aContent is IMessageElement) {
				((IMessageElement)aContent).ToStream(this, stream);
			}
			else {
				contentRepresentation(stream, aContent);
			}
			// This closes the element opened with code 0 above, so every non-empty value is
			// bracketed by an opening and a closing call.
			elementRepresentation(stream, strElementName, 1);
		}
	}
}
