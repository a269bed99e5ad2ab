using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.CompactFramework.UI;
using Fenrovo.Taltedex.Business.Interfaces;
using Fenrovo.Taltedex.Business.Model;
using Fenrovo.Taltedex.Presenters.Properties;

namespace Fenrovo.Taltedex.Presenters.Messages
{
	public class MessagesDashboardPresenter : DashboardViewPresenter
	{
		private int _count;

		public override void PrepareData()
		{
			base.PrepareData();

			_count = GetService<IMessageManager>().GetNewMessagesCount();
		}

		public override void BindData()
		{
			base.BindData();

			((INavigationItemDashboardView)View).SetInfo(Resources.Messages_NewMessagePlural, UXColor.Black, _count.ToString(),
				_count == 0 ? UXColor.LightGray : UXColor.SecondaryColor);
		}
	}
}
