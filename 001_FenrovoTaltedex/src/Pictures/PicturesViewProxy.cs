using Android.App;
using Fenrovo.Taltedex.Business;
using Fenrovo.Taltedex.Business.Model.Pictures;
using Fenrovo.Taltedex.Presenters.Pictures;
using Fenrovo.CompactFramework.Serialization;
using Fenrovo.CompactFramework.UI;

namespace Fenrovo.Taltedex.Pictures
{
    /// <summary>
    /// Opens PicturesActivity; Title and PictureContextInfo are forwarded as fragment arguments.
    /// </summary>
    public class PicturesViewProxy : ListViewProxy, IPicturesView
    {
        public PicturesViewProxy() 
            : base(typeof(PicturesActivity))
        {
        }

        public IPictureContextInfo PictureContextInfo { get; set; }
    }
}
