using System;
using System.Collections.Generic;
using System.Data;
using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.CompactFramework.Utils;
using Fenrovo.Taltedex.Business.Common;
using Fenrovo.Taltedex.Business.Properties;

namespace Fenrovo.Taltedex.Business.Model.Receipts
{
	public class PaymentTypeInfo : NamedBusinessObject<PaymentTypeInfo>
	{
		protected PaymentTypeInfo()
		{
		}

		/// <summary>
		/// The ID is the enum value, and the name comes from the resource key "PaymentTypes_"
		/// followed by the enum member name.
		/// </summary>
		protected PaymentTypeInfo(PaymentTypes paymentType)
		{
			_id = Convert.ToInt32(paymentType);
			_name = Resources.ResourceManager.GetString(string.Format("PaymentTypes_{0}", paymentType));
		}

		public static PaymentTypeInfo GetByPaymentType(PaymentTypes paymentType)
		{
			// Instances are cached by the enum's integer value, so repeated calls return the same
			// object.
			PaymentTypeInfo info = GetFromCache(Convert.ToInt32(paymentType));
			if (info == null)
			{
				info = new PaymentTypeInfo(paymentType);
				AddToCache(info);
			}

			return info;
		}

		public static List<PaymentTypeInfo> GetPaymentTypes(PaymentTypes paymentTypes)
		{
			var result = new List<PaymentTypeInfo>();

			// A combined flags value is split into one entry per flag.
			var values = TypeHelper.GetEnumFlags(typeof(PaymentTypes), paymentTypes);
			for(int i=0; i<values.Length; i++)
			{
				result.Add(GetByPaymentType((PaymentTypes)values.GetValue(i)));
			}

			return result;
		}

		/// <summary>
		/// A term of 0 means a down payment and -1000 means a plain term. Any other positive term
		/// gives "Term name(n)", and a negative one gives "Term name(|n|)". For example,
		/// -30 gives the Term name followed by "(30)".
		/// </summary>
		public static string GetByPaymentTerm(int paymentTerm)
		{
			if (paymentTerm == 0)
				return GetByPaymentType(PaymentTypes.DownPayment).Name;
			if (paymentTerm == -1000)
				return GetByPaymentType(PaymentTypes.Term).Name;

			var paymentType = GetByPaymentType(paymentTerm > 0 ? PaymentTypes.Term : PaymentTypes.Term);
			return string.Format("{0}({1})", paymentType.Name, Math.Abs(paymentTerm));
		}
	}
}
