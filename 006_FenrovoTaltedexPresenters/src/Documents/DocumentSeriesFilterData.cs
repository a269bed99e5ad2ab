using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.CompactFramework.Utils;
using Fenrovo.Taltedex.Business.Model;

namespace Fenrovo.Taltedex.Presenters.Documents
{
	class DocumentSeriesFilterData : FilterDataObject<DocumentSeriesFilterData>
	{
		private int _documentTypeID;
		private bool _isConsumed;


		public const string DocumentTypeIDProperty = "DocumentTypeID";
		public const string IsConsumedProperty = "IsConsumed";


		public override int GetFilterKey()
		{
			int key = 0;

			key = HashHelper.GetHashCode(DocumentTypeID);
			if (IsConsumed)
			{
				key = HashHelper.GetHashCode(key, true);
			}

			return key;
		}

		protected override void OnResetFilters()
		{
			IsConsumed = false;
		}

		public int DocumentTypeID
		{
			get { return _documentTypeID; }
			set
			{
				if (_documentTypeID != value)
				{
					_documentTypeID = value;
					OnPropertyChanged(DocumentTypeIDProperty);
				}
			}
		}

		public bool IsConsumed
		{
			get { return _isConsumed; }
			set
			{
				if (_isConsumed != value)
				{
					_isConsumed = value;
					OnPropertyChanged(IsConsumedProperty);
				}
			}
		}
	}
}
