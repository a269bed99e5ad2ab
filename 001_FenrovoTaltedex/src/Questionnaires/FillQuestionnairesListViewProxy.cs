/*
 * Carries the fill-questionnaires list's parameters on the presentation side and stands in for the
 * view where there is no Android screen. It names FillQuestionnairesListActivity as the activity
 * to open. Title, CurrentEmployeeID and SelectedCustomer are written to JSON and read back by
 * property name, and unknown properties are passed to the base reader. The list-refresh and IR
 * picture methods do nothing; the picture methods return completed tasks with null results.
 */
using System.Threading.Tasks;
using Newtonsoft.Json;
using Fenrovo.CompactFramework.Serialization;
using Fenrovo.CompactFramework.Utils;
using Fenrovo.Taltedex.Business.Model.Pictures;
using Fenrovo.Taltedex.Business.Model.Questionnaires.IR;
using Fenrovo.Taltedex.Business.Model.Questionnaires.IR.SyraRix;
using Fenrovo.Taltedex.Presenters.Customers;
using Fenrovo.Taltedex.Presenters.Questionnaires;

namespace Fenrovo.Taltedex.Questionnaires
{
    public class FillQuestionnairesListViewProxy : Fenrovo.CompactFramework.UI.TabListViewProxy, IFillQuestionnairesListView
    {
	    #region Constructors

	    public FillQuestionnairesListViewProxy()
			: base(typeof(FillQuestionnairesListActivity))
	    {
	    }

	    #endregion

	    #region Accessors

	    public CustomerRowItem SelectedCustomer { get; set; }
	    public int CurrentEmployeeID { get; set; }

        #endregion

        #region Methods implementation

	    public void RefreshList()
	    {
		    //Stub method. Nothing to do at the moment
	    }

        public Task<IRSessionResult> TakeSyraRixIRPictures(IRPictureContextInfo contextInfo)
	    {
		    // Stub method for Taltedex ServerApp. It is customized for the android App
		    return Task.FromResult<IRSessionResult>(null);
	    }

	    public Task<IRTaltedexSessionResult> TakeTaltedexIRPictures(IRPictureContextInfo contextInfo)
	    {
		    // Stub method for Taltedex ServerApp. It is customized for the android App
		    return Task.FromResult<IRTaltedexSessionResult>(null);
	    }
		#endregion

		#region JSON Methods

		protected override void OnWriteJson(JsonTextWriter writer)
	    {
		    base.OnWriteJson(writer);

		    writer.WritePropertyValue("Title", Title);
		    writer.WritePropertyValue("CurrentEmployeeID", CurrentEmployeeID);
		    // A null customer is left out of the JSON, so reading it back leaves SelectedCustomer
		    // unset.
		    if (SelectedCustomer != null)
		    {
			    writer.WritePropertyObject("SelectedCustomer", SelectedCustomer);
		    }
		}

	    /// <summary>
	    /// Title and the employee id are assigned only when TryReadPropertyValue succeeds;
	    /// otherwise they keep their current values.
	    /// </summary>
	    protected override void OnReadJson(JsonTextReader reader, string currentProperty)
	    {
		    switch (currentProperty)
		    {
			    case "Title" :
				    string title;
				    if (reader.TryReadPropertyValue(out title))
				    {
					    Title = title;
				    }
				    break;
			    case "CurrentEmployeeID" :
				    int currEmployeeIDs;
					if (reader.TryReadPropertyValue(out currEmployeeIDs))
				    {
						CurrentEmployeeID = currEmployeeIDs;
				    }
				    break;
			    case "SelectedCustomer" :
				    SelectedCustomer = reader.ReadPropertyObject<CustomerRowItem>();
				    break;
			    default:
					base.OnReadJson(reader, currentProperty);
				    break;
		    }
	    }
		#endregion
	}
}
