/*
 * The customer list proxy, bound to CustomersActivity. It adds CurrentEmployee to the proxy's JSON
 * form by writing it in OnWriteJson and reading it back in OnReadJson.
 */
using Newtonsoft.Json;

using Fenrovo.CompactFramework;
using Fenrovo.CompactFramework.Serialization;
using Fenrovo.CompactFramework.UI;
using Fenrovo.Taltedex.Business.Model.Organization;
using Fenrovo.Taltedex.Presenters.Customers;

namespace Fenrovo.Taltedex.Customers
{
	public class CustomersViewProxy : TabListViewProxy, ICustomersView
	{
		#region Constructors

		public CustomersViewProxy()
			: base(typeof(CustomersActivity))
		{
		}

		#endregion

		#region Properties

		public IEmployeeInfoBO CurrentEmployee { get; set; }

		#endregion

		//+:cnd:noop
		#region Json

		protected override void OnWriteJson(JsonTextWriter writer)
		{
			base.OnWriteJson(writer);

			// The property name written here is the one OnReadJson matches, so the two methods
			// must stay in step.
			writer.WritePropertyCustomObject(nameof(CurrentEmployee), this.CurrentEmployee);
		}

		protected override void OnReadJson(JsonTextReader reader, string currentProperty)
		{
			if (currentProperty == nameof(CurrentEmployee))
			{
				// The as cast leaves CurrentEmployee null if the object read is not an
				// IEmployeeInfoBO.
				this.CurrentEmployee = reader.ReadPropertyCustomObject() as IEmployeeInfoBO;
			}
			else
			{
				// Every other property is handled by the base reader.
				base.OnReadJson(reader, currentProperty);
			}
		}

		#endregion
	}
}
