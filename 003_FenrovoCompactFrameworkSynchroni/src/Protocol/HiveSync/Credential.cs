using System;
using System.IO;
using Fenrovo.CompactFramework.Synchronization.Core;
using Fenrovo.CompactFramework.Synchronization.Core.Error;
using Fenrovo.CompactFramework.Synchronization.Core.Security;
using Fenrovo.CompactFramework.Synchronization.Protocol.HiveSync.Codecs;
using Fenrovo.CompactFramework.Synchronization.Protocol.HiveSync.Error;

namespace Fenrovo.CompactFramework.Synchronization.Protocol.HiveSync
{
	/// <summary>Class embedding credential data.
	///It's a simple aggregation of all the credentials data (auth model, data,
	///user, and so on) in one object.
	///The code page code is inherited by the underlying
	///Meta object</summary>
	public class Credential : IMessageElement, ICredential
	{
		private Authentication m_oAuth;
		private string m_strData;
		private User m_oUser;

		/// <summary>Credential constructor method for outbound credentials.
		/// Construct a credential starting from an authentication and a user.</summary>
		public Credential(Authentication auth, User user)
		{
			// User is not checked here; what null does depends on getData.
			if(auth == null)
				throw new RepresentationException("auth parameter is null");
			m_oAuth = auth;
			// The user is not stored, so getUser returns null for outbound credentials.
			m_strData = auth.getData(user);
		}

		/// <summary>Credential factory method for inbound credentials.
		/// Construct a credential from a DOM element.</summary>
		public Credential(DOMOperationBase helper, IElement eCred) : this(helper, helper.extractElement(eCred, "Meta", false), Util.extractData(helper, eCred, true))
		{
		}

		/// <summary>
		/// Without Meta, or with type "basic", basic authentication is used; any other type falls
		/// back to MD5.
		/// </summary>
		private Credential(DOMOperationBase helper, IElement eMeta, Data d)
		{
			if (eMeta == null)
			{
				m_oAuth = new BasicAuthentication(helper.CodePage);
			}
			else if(Util.extractType(helper, eMeta, false) == "basic")
			{
				m_oAuth = new BasicAuthentication(helper.CodePage);
			}
			else
			{
				m_oAuth = new MD5Authentication(helper.CodePage);
			}
			// d comes from a required extraction, and the payload is decoded with the helper's
			// code page before the user is parsed from it.
			m_strData = StringUtils.ASCIIArrayToString(helper.CodePage, d.Value);
			m_oUser = m_oAuth.getUser(m_strData);
		}

		/// <summary>Credential factory method for inbound credentials.
		/// Construct a credential from a .NET serialized objects.</summary>
		public Credential(int codepage, Meta meta, Data data)
		{
			if (meta==null)
			{
				m_oAuth = new BasicAuthentication(codepage);
			}
			else if(meta.Type == "basic")
			{
				m_oAuth = new BasicAuthentication(codepage);
			}
			else
			{
				m_oAuth = new MD5Authentication(codepage);
			}
			m_strData = StringUtils.ASCIIArrayToString(codepage, data.Value);
			m_oUser = m_oAuth.getUser(m_strData);
		}

		/// <summary>Method to retrieve user element.<see cref="User">User</see></summary>
		/// <returns>User object holding user's data</returns>
		public User getUser()
		{
			return m_oUser;
		}

		///<summary>Method to retrieve credential's authentication method element</summary>
		public Authentication getAuth()
		{
			return m_oAuth;
		}

		///<summary>
		/// Method to retrieve credential's data properly sided.
		/// Client will obtain challengeData, while server will receive responseData,
		/// and viceversa.
		///</summary>
		///<returns>Authentication payload.</returns>
		public string getData()
		{
			return m_strData;
		}

		/// <summary>Static method to retrieve a guest credential</summary>
		public static Credential getGuestCredential(Authentication auth)
		{
			// Any failure while building the credential yields null, so callers must check the
			// result.
			try
			{
				return new Credential(auth, User.Guest);
			}
			catch(Exception)
			{
				return null;
			}
		}
		///<seealso cref="IMessageElement.ToStream"/>
		public void ToStream(DOMOperationBase helper, Stream stream)
		{
			// A basic credential is written as its data alone, which reads back as basic; an MD5
			// one carries a Meta with its type first, so it reads back as MD5.
			if (m_oAuth is MD5Authentication)
				helper.toStream("Cred", new IMessageElement[] { new Meta { Type = "md5" }, new Data(m_strData) }, stream);
			else
				helper.toStream("Cred", new Data(m_strData), stream);
		}
	}
}
