/*
 * Lets the user keep one product's list of serial numbers in step with an editable quantity, by
 * typing, modifying, deleting or scanning entries. SetProductDataSource supplies the product and
 * the quantity-edit flag before the view is configured. Loading then builds a header data item
 * holding Quantity and CurrentSerialNumber, and fills the serial list from the product on a
 * background task. Add and Modify show the serial text field and Save button, and the Save command
 * commits that text. Scanning commits each read barcode through the same validation. IsDataChanged
 * and ValidateDataAsync compare the list count against the header quantity.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.CompactFramework.ComponentModel;
using Fenrovo.CompactFramework.ComponentModel.Commands;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.CompactFramework.Scanning;
using Fenrovo.CompactFramework.Utils;
using Fenrovo.Taltedex.Business.Common;
using Fenrovo.Taltedex.Business.Model;
using Fenrovo.Taltedex.Business.Model.Products;
using Fenrovo.Taltedex.Business.Services;
using Fenrovo.Taltedex.Presenters.Operations;

namespace Fenrovo.Taltedex.Presenters.Products
{
	/// <summary>
	/// Only the header is used: the details list and enumerator are null, and the Details tab is
	/// removed after loading.
	/// </summary>
	public sealed class ProductSeriesPresenter : BaseOperationPresenter<IProductSeriesView>, Documents.IDocumentsPresenter
	{
		#region Consts

		/// <summary>
		/// These names are matched by the switch in PerformActionAsync, so navigation and row
		/// actions must use exactly these strings.
		/// </summary>
		private const string DeleteAction = "Delete";
		private const string ModifyAction = "Modify";
		private const string AddAction = "Add";
		private const string ReadBarcodesAction = "ReadBarcodes";

		private const string CommitButton = "CommitButton";
		/// <summary>
		/// Used both as the header text item key and as the dynamic property name on _dataSource,
		/// so the field binds to that property.
		/// </summary>
		private const string CurrentSerialNumberProperty = "CurrentSerialNumber";

		#endregion

		#region Private Fields

		private readonly IBarcodeService _barcodeService;

		/// <summary>
		/// Null until PrepareHeaderData runs; Quantity reads from it, so Quantity can't be used
		/// before loading.
		/// </summary>
		private NamedItem _dataSource;
		/// <summary>
		/// Null until PrepareHeaderListData runs during OnLoadDataAsync.
		/// </summary>
		private BusinessObjectCollection<ProductSerialNumberRowItem> _serialNumbers;
		private RelayCommand _commitSeriesCommand;

		#endregion

		#region Constructors

		public ProductSeriesPresenter(IOperationService operationService, IBarcodeService barcodeService) : base(operationService)
		{
			_barcodeService = barcodeService;
		}

		#endregion

		#region Overrides

		public override void ConfigureView()
		{
			View.Title = Properties.Resources.Product_Series;
			View.Subtitle = Product.Name;
			View.DelayLoadDetails = false;
			View.AllowSort = false;
			View.SetSearchMode(SearchMode.None, null);
			View.AddNavigationActions(new[]{ new NavigationAction(AddAction, Properties.Resources.CommonTexts_Add, null, "ActionNewMessage") { AlwaysShown = true }, new NavigationAction(ReadBarcodesAction, Properties.Resources.Products_SearchByBarcode, null, "ProductsBarcode") { AlwaysShown = true }});
			View.NeedsSavingConfirmation = true;

			AddTabs();

			ConfigureHeaderView();
		}

		protected override void ConfigureHeaderView()
		{
			View.BeginUpdateHeaderLayout();
			// The quantity field's editability comes from AllowChangeQuantity, so
			// SetProductDataSource must run before ConfigureView.
			View.AddHeaderNumericItem(new DetailNumericItemDescriptor(Properties.Resources.Operations_Quantity, "Quantity", 0) { MinValue = 0, MaxValue = decimal.MaxValue, Mandatory = true, Enabled = AllowChangeQuantity });
			View.AddHeaderTextItem(new DetailTextItemDescriptor(Properties.Resources.CommonTexts_Series, CurrentSerialNumberProperty, 25) { Enabled = false, Visible = true, Lines = 1 });
			// The button's CommandName must equal the name registered on the next line for the
			// press to reach CommitCurrentSeries.
			View.AddHeaderButtonItem(new DetailButtonItemDescriptor(CommitButton, Properties.Resources.CommonActions_Save) { Enabled = false, Visible = true, CommandName = nameof(CommitCurrentSeriesCommand) });
			RegisterCommand(nameof(CommitCurrentSeriesCommand), CommitCurrentSeriesCommand);
			View.EndUpdateHeaderLayout(false);
		}

		protected override void ConfigureNavigationActions() { }

		protected override IBindingListViewEx ProvideDetailsItems()
		{
			return null;
		}

		protected override void PrepareHeaderData()
		{
			// Product must already be set; the header quantity starts at the product's stored
			// quantity.
			_dataSource = new NamedItem(Product.ID, Product.Name);
			_dataSource.AddDynamicProperty("Quantity", typeof(decimal), 0, Product.Quantity);
			_dataSource.AddDynamicProperty(CurrentSerialNumberProperty, typeof(string), string.Empty, string.Empty);

			_dataSource.PropertyChanging += DataSource_PropertyChanging;

			base.PrepareHeaderData();
		}


		/// <summary>
		/// Asks QuantityValidator for an allowed value; e.g. proposed 5 and validator returns 3, so
		/// the proposed value becomes 3 and result.Message is shown as a warning.
		/// </summary>
		private async void DataSource_PropertyChanging(object sender, PropertyChangingExEventArgs e)
		{
			if (e.PropertyName == "Quantity" && QuantityValidator != null)
			{
				var result = await QuantityValidator(Product, e.ProposedValue);
				if ((decimal)e.ProposedValue != (decimal)result.Value)
				{
					e.ProposedValue = result.Value;
					await View.ShowWarningAsync(result.Message);
				}
			}
		}


		protected override void OnRefreshNavigationActions(string category, bool isDetailsCategory)
		{
			View.SuppressNavigationActionsChangeNotifications = true;
			View.AllowSort = isDetailsCategory;
			// Sorting and simple search are offered only while the details category is shown.
			View.SetSearchMode(isDetailsCategory ? SearchMode.Simple : SearchMode.None, null);
			View.SuppressNavigationActionsChangeNotifications = false;
		}


		protected override IDelayedEnumerator CreateDetailsEnumerator()
		{
			return null;
		}

		protected override async Task OnLoadDataAsync()
		{
			View.ShowOverlayView(Properties.Resources.CommonTexts_Loading);

			PrepareHeaderData();
			View.SetHeaderDataSource(_dataSource);

			// The list is built on a thread-pool task and bound only after it completes, so
			// _serialNumbers is set before binding and footer formatting.
			await Task.Run(PrepareHeaderListData);
			View.SetHeaderListDataBinding(_serialNumbers);
			View.UpdateHeaderListFooter(FormatHeaderListFooter());

			await View.HideOverlayViewAsync();

			View.SelectTab(0);
			// Loading ends with the serial text field and Save button disabled and hidden until
			// Add or Modify enables them.
			EnableSeriesEditing(true);
			EnableSeriesEditing(false);
			View.RemoveTab("Details");
		}

		public override bool IsDataChanged()
		{
			// True when any row has a non-None state, the row count differs from the header
			// quantity, or that quantity differs from the product's; e.g. 3 unchanged rows with
			// quantity raised from 3 to 4 gives true.
			return _serialNumbers?.Any(d => d.State != ObjectState.None) == true || _serialNumbers.Count != Quantity || (decimal)Quantity != Product.Quantity;
		}

		/// <summary>
		/// A quantity of 0 needs confirmation and then clears all rows; otherwise the row count
		/// must equal the quantity, e.g. quantity 5 with 3 rows is invalid with a message formatted
		/// with 5.
		/// </summary>
		public override async Task<ValidationResult> ValidateDataAsync()
		{
			var result = await base.ValidateDataAsync();

			if (result.IsValid)
			{
				// remove all serial numbers if quantity is 0
				if (Quantity == 0)
				{
					if (await View.ShowYesNoQuestionAsync(Properties.Resources.ProductBarcodes_ConfirmDeleteAllSeries) == ViewResult.Yes)
						_serialNumbers.Clear();
					else
						result.IsValid = false;

					return result; // stop further validation
				}

				if (result.IsValid && _serialNumbers.Count != Quantity)
				{
					result.IsValid = false;
					result.Message = string.Format(Properties.Resources.ProductSeries_IncompleteSeries, Quantity);

					return result;
				}
			}

			return result;
		}


		/// <summary>
		/// The serial list is emptied, not reloaded from the product, and header values are rolled
		/// back.
		/// </summary>
		public override void RejectDataChanges()
		{
			base.RejectDataChanges();

			if (_dataSource != null)
			{
				_serialNumbers.Clear();
				_dataSource.RejectChanges();
			}
		}


		protected override void OnUnloadData()
		{
			if (_dataSource != null)
			{
				// Detaches the handler attached in PrepareHeaderData.
				_dataSource.PropertyChanging -= DataSource_PropertyChanging;
			}

			base.OnUnloadData();
		}

		private string FormatHeaderListFooter()
		{
			return FormattingHelper.FormatCount(_serialNumbers.Count, Properties.Resources.CommonTexts_Series, Properties.Resources.CommonTexts_SeriesPlural, true);
		}


		/// <summary>
		/// Top navigation actions carry no row item, so seriesItem is null here; only Add and
		/// ReadBarcodes come this way.
		/// </summary>
		public override async Task PerformActionAsync(NavigationAction action)
		{
			await PerformActionAsync(action, null);
		}

		#endregion

		private UProductRowItem Product { get; set; }

		/// <summary>
		/// Reads the header's current quantity, not the product's stored quantity.
		/// </summary>
		public int Quantity => _dataSource.GetPropertyValue<int>("Quantity");


		/// <summary>
		/// Optional extra check; when null every serial number passes this step.
		/// </summary>
		public Func<string, bool> SerialNumberValidator { get; set; }

		private bool ValidateSerialNumber(string serialNumber)
		{
			return SerialNumberValidator == null || SerialNumberValidator(serialNumber);
		}

		/// <summary>
		/// Checks run in order: minimum length from the SNSerialMinimumLength setting, non-empty,
		/// duplicate, external validator. Each later check runs only while the result is still
		/// valid, so the first failure's message is returned; e.g. with minimum 4, "AB" fails on
		/// length and no duplicate check runs.
		/// </summary>
		private ValidationResult ValidateSerialNumber(string serialNumber, ProductSerialNumberRowItem currentItem)
		{
			var result = new ValidationResult(true, string.Empty);

			var minLength = ApplicationContext.Current.GetSetting<int>("SNSerialMinimumLength");
			// when length of list is 0 validator let it pass, tested bellow
			if (minLength > 0 && serialNumber.Length < minLength)
			{
				result.IsValid = false;
				result.Message = string.Format(Properties.Resources.ProductSeries_SeriesMinLengthWarning, minLength);
			}

			// SNSerialMinimumLength is 0 then still protect that serial is not empty
			if (result.IsValid && serialNumber.Length == 0)
			{
				result.IsValid = false;
				result.Message = string.Format(Properties.Resources.ProductSeries_SeriesMinLengthWarning, 1);
			}

			// The row being edited is skipped by ID, so re-saving an unchanged series under Modify
			// isn't reported as a duplicate.
			if (result.IsValid && _serialNumbers.GetByFilter().Any(sn => (currentItem == null || sn.ID != currentItem.ID) && sn.Series == serialNumber))
			{
				result.IsValid = false;
				result.Message = string.Format(Properties.Resources.ProductSeries_SeriesAlreadyExists, serialNumber);
			}

			if (result.IsValid && !ValidateSerialNumber(serialNumber))
			{
				result.IsValid = false;
				result.Message = string.Format(Properties.Resources.ProductSeries_SeriesInvalid, serialNumber);
			}

			return result;
		}

		/// <summary>
		/// Rows get IDs 1, 2, 3… by position and aren't marked added, so freshly loaded rows don't
		/// count as changes.
		/// </summary>
		private void PrepareHeaderListData()
		{
			var uproduct = Product.BusinessObject;
			var source = new BindingList<ProductSerialNumberRowItem>();
			for (var i = 0; i < uproduct.SerialNumbers.Count; i++)
			{
				source.Add(new ProductSerialNumberRowItem(new NamedItem(i + 1, uproduct.SerialNumbers[i])));
			}

			_serialNumbers = new BusinessObjectCollection<ProductSerialNumberRowItem>(source);
		}

		private NavigationGroup GetDocumentActions(ProductSerialNumberRowItem seriesItem)
		{
			// Every row gets the same Delete and Modify actions; picking one routes back to
			// PerformActionAsync with that row.
			var result = new NavigationGroup("Options");
			result.Items.Add(new NavigationAction(DeleteAction, Properties.Resources.CommonActions_Delete));
			result.Items.Add(new NavigationAction(ModifyAction,Properties.Resources.CommonActions_Modify));
			return result;
		}

		/// <summary>
		/// Aktivuje/deaktivuje pøislušné prvky zadávání série tak aby se mohla zadávat nová položka
		/// </summary>
		private void EnableSeriesEditing(bool enable)
		{
			// Enabled and visibility are always set together; a header item that isn't found is
			// skipped.
			View.BeginUpdateHeaderLayout(false);

			var numItem = View.GetHeaderItemProperties<DetailTextItemDescriptor>(CurrentSerialNumberProperty);
			if(numItem != null)
			{
				numItem.Enabled = enable;
				numItem.Visible = enable;

				View.UpdateHeaderItemProperties(numItem);
			}

			var buttonItem = View.GetHeaderItemProperties<DetailButtonItemDescriptor>(CommitButton);
			if(buttonItem != null)
			{
				buttonItem.Enabled = enable;
				buttonItem.Visible = enable;

				View.UpdateHeaderItemProperties(buttonItem);
			}

			View.EndUpdateHeaderLayout(true);
		}

		/// <summary>
		/// The row under Modify; null means the next commit appends a new row.
		/// </summary>
		private ProductSerialNumberRowItem CurrentItem { get; set; }

		/// <summary>
		/// Created once and reused, so the instance registered in ConfigureHeaderView is the one
		/// later calls return.
		/// </summary>
		private RelayCommand CommitCurrentSeriesCommand => _commitSeriesCommand ?? (_commitSeriesCommand = new RelayCommand(async () => await CommitCurrentSeries()));

		/// <summary>
		/// Uses the scanned barcode when given, else the text field, trims it and validates it. A
		/// valid value replaces CurrentItem's series or appends a row marked added; e.g. with 2
		/// rows, "X1" becomes row ID 3. Afterwards the edit target and text field are cleared.
		/// </summary>
		private async Task CommitCurrentSeries(string barcode = null)
		{
			var serialNumber = barcode ?? _dataSource.GetPropertyValue<string>(CurrentSerialNumberProperty);
			serialNumber = (serialNumber ?? string.Empty).Trim();

			var validationResult = ValidateSerialNumber(serialNumber, CurrentItem);
			if (!validationResult.IsValid)
			{
				await View.ShowWarningAsync(validationResult.Message);
				return;
			}

			if (CurrentItem != null)
			{
				CurrentItem.Series = serialNumber;
			}
			else
			{
				var serialItem = new ProductSerialNumberRowItem(new NamedItem(_serialNumbers.Count + 1, serialNumber));
				serialItem.SetAdded();

				_serialNumbers.Add(serialItem);

				View.UpdateHeaderListFooter(FormatHeaderListFooter());
			}

			View.RebindHeaderList();

			CurrentItem = null;
			_dataSource.SetPropertyValue(CurrentSerialNumberProperty, null);

			// Only manual entry hides the editing controls here; the scan path leaves them as
			// ReadBarcodes set them.
			if (barcode == null)
			{
				EnableSeriesEditing(false);
			}
		}

		/// <summary>
		/// A scan exception is swallowed, and that attempt is handled like an empty read with a
		/// failure notification. The overlay is hidden in every case.
		/// </summary>
		private async Task ScanAsync(bool useRFIDScanner) // Nove serial pomoci naskenovani
		{

			string barcode = null;

			try
			{
				View.ShowOverlayView(Properties.Resources.CommonTexts_Scanning);

				// The RFid scanner needs at least 0.5s to complete, currently is 1 second. SerialPort.ReadTimeout = 1000
				barcode = await _barcodeService.ScanAsync(useRFIDScanner, 1000);
				await Task.Delay(300);   // A little delay between scans
			}
			catch
			{ }
			finally
			{
				await View.HideOverlayViewAsync();
			}

			if (!string.IsNullOrEmpty(barcode))
			{
				await CommitCurrentSeries(barcode);
			}
			else
			{
				await View.ShowNotificationAsync(Properties.Resources.ProductBarcodes_ScanningFailed);
			}
		}

		#region IProductSeriesPresenter Members

		/// <summary>
		/// Must be called before ConfigureView and loading, which read Product and
		/// AllowChangeQuantity.
		/// </summary>
		public void SetProductDataSource(UProductRowItem productItem, bool allowChangeQuantity)
		{
			Product = productItem;
			AllowChangeQuantity = allowChangeQuantity;
		}

		public async Task PerformActionAsync(NavigationItem action, ProductSerialNumberRowItem seriesItem)
		{
			// pri zadavani serial number je aktivni jen Seriestextbox a ikona edit a naopak (managovano v EnableSeriesEditing()
			switch (action.Name)
			{
				case DeleteAction:
					// Deletion needs confirmation; the footer count is refreshed afterwards.
					if (await View.ShowYesNoQuestionAsync(Properties.Resources.ProductSeries_ConfirmDeleteSeries) == ViewResult.Yes)
					{
						_serialNumbers.Remove(seriesItem);
						View.UpdateHeaderListFooter(FormatHeaderListFooter());
					}
					break;

				case ModifyAction:
					// Puts the row's series in the text field; the next commit replaces that row's
					// series instead of adding.
					CurrentItem = seriesItem;
					_dataSource.SetPropertyValue<string>(CurrentSerialNumberProperty, seriesItem.Series);
					EnableSeriesEditing(true);
					break;

				case AddAction:
				{
					// New entries are allowed only while the row count is below the header
					// quantity.
					if (_serialNumbers.Count < Quantity)
					{
						CurrentItem = null;
						_dataSource.SetPropertyValue(CurrentSerialNumberProperty, null);

						EnableSeriesEditing(true);
					}
					else
					{
						await View.ShowInfoAsync(Properties.Resources.ProductSeries_SeriesCompleted);
					}
				}
				break;

				case ReadBarcodesAction:
				{
					var useRFIDScanner = LocalSettings.Instance.UseRFIDBarcodeScanner;
					// Set icon "selected"
					View.SuppressNavigationActionsChangeNotifications = true;
					// The icon is swapped while scanning and restored afterwards; notifications
					// are suppressed around each swap.
					View.GetNavigationAction(ReadBarcodesAction).ImageName = "ProductsBarcodeSelected";
					View.SuppressNavigationActionsChangeNotifications = false;

					// With a row under Modify, editing is hidden and one scan replaces that row's
					// series.
					if (CurrentItem != null)
					{
						EnableSeriesEditing(false);
						await ScanAsync(useRFIDScanner);
					}
					else if (_serialNumbers.Count < Quantity)
					{
						// Scans once per missing entry, e.g. quantity 5 with 2 rows gives 3 scans.
						// A failed scan still uses up one attempt, so fewer rows can result.
						var qNeedScans = (Quantity - _serialNumbers.Count);

						for (var i = 1; i <= qNeedScans; i++)
						{
							await ScanAsync(useRFIDScanner); // Asynchronni cteni
						}
					}
					else
					{
						await View.ShowInfoAsync(Properties.Resources.ProductSeries_SeriesCompleted);
					}

					// Set icon "Not selected"
					View.SuppressNavigationActionsChangeNotifications = true;
					View.GetNavigationAction(ReadBarcodesAction).ImageName = "ProductsBarcode";
					View.SuppressNavigationActionsChangeNotifications = false;
					break;
				}
			}
		}


		/// <summary>
		/// Returns an empty list when the rows haven't been loaded.
		/// </summary>
		public List<string> GetSerialNumbers()
		{
			var result = new List<string>();

			if (_serialNumbers != null)
			{
				result.AddRange(_serialNumbers.Select(sn => sn.Series));
			}

			return result;
		}
		#endregion

		#region IDocumentsPresenter implementation

		/// <summary>
		/// Rows have no document to open, so this completes without doing anything.
		/// </summary>
		public Task ShowDocumentAsync(object documentItem)
		{
			return Task.CompletedTask;
		}

		public NavigationGroup ProvideDocumentActions(object documentItem)
		{
			return GetDocumentActions(documentItem as ProductSerialNumberRowItem);
		}

		#endregion

		/// <summary>
		/// Optional; receives the product and the proposed quantity, and returns the value to use
		/// plus a message for the warning.
		/// </summary>
		public Func<Fenrovo.Taltedex.Presenters.Operations.UProductRowItem, object, Task<ValidatedValue>> QuantityValidator { get; set; }

		public bool AllowChangeQuantity { get; private set; }

		public Task LoadListDataAsync()
		{
			return Task.CompletedTask;
		}
	}
}
