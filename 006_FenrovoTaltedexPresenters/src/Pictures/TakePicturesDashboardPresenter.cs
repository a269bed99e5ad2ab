/*
 * Drives a dashboard tile that shows how many pictures the current visit has against the allowed
 * maximum. PrepareData reads both counts, and BindData writes them as text such as "3/10".
 * PrepareData must run before BindData, or the tile shows the defaults "0/0".
 */
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.Taltedex.Business.Common;
using Fenrovo.Taltedex.Business.Services;
using System.Linq.Expressions;
using Fenrovo.Taltedex.Business.Model.Organization;
using Fenrovo.Taltedex.Business.Model.Products;
using Fenrovo.Taltedex.Business.Model.Pictures;
using Fenrovo.CompactFramework.ComponentModel;


namespace Fenrovo.Taltedex.Presenters.Pictures
{
    public class TakePicturesDashboardPresenter : DashboardViewPresenter
    {
        private byte _currentCounter;
        private byte _maxCounter;
               

        public override void PrepareData()
        {
            base.PrepareData();

            _currentCounter = ApplicationContext.Current.CurrentVisit.Pictures;
            // The maximum is read as a byte setting, matching the byte counter of pictures on the
            // visit.
            _maxCounter = ApplicationContext.Current.GetSetting<byte>("MaxPicturesPerVisit", false);
        }

       
        public override void BindData()
        {
            base.BindData();

            ((INavigationItemDashboardView)View).SetInfo(null, string.Format("{0}/{1}", _currentCounter, _maxCounter));
        }

    }

}
