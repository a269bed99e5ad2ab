/*
 * Drives a product detail dialog where the user answers the questionnaire questions linked to a
 * product, next to read-only product data, links and custom attributes. OnBeginLoadViewDataAsync
 * must run first: it loads the product, its links and its question row items, and builds a layout
 * of question editors, general labels and attribute labels. OnLoadDataAsync then loads the stored
 * results, adds one dynamic property per question to the product, binds the product as data source
 * and listens for edits. Each edit to a question property is saved through its row item and, where
 * needed, written back normalised. OnUnloadData detaches the listener.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using System.Threading.Tasks;
using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.CompactFramework.Collections;
using Fenrovo.CompactFramework.ComponentModel.Commands;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.Taltedex.Business.Model;
using Fenrovo.Taltedex.Business.Model.Common;
using Fenrovo.Taltedex.Business.Services;
using Fenrovo.Taltedex.Business.Model.Customers;
using Fenrovo.Taltedex.Business.Model.Products;
using Fenrovo.Taltedex.Business.Model.Questionnaires;
using Fenrovo.Taltedex.Presenters.Pictures;
using Fenrovo.Taltedex.Presenters.Properties;
using Fenrovo.Taltedex.Presenters.Questionnaires.DetailHistoryItems;
using Fenrovo.Taltedex.Business.Common;

namespace Fenrovo.Taltedex.Presenters.Questionnaires {

	/// <summary>
	/// Presenter class that manages the state of the product details dialog displayed in response to a user gesture.
	/// </summary>
	public class ProductCollectQRDetailsPresenter : DetailPresenter<IProductCollectQRDetailsView> {

		#region Fields

		/// <summary>
		/// OperationService object.
		/// </summary>
		private readonly IOperationService _operationService;

		/// <summary>
		/// ProductCollectQRRowItem object.
		/// </summary>
		private ProductCollectQRRowItem _product;

		/// <summary>
		/// QuestionProductRowItem objects list.
		/// </summary>
		private List<QuestionProductRowItem> _questionProductRowItems;

		/// <summary>
		/// ProductLinkInfo objects list.
		/// </summary>
		private List<ProductLinkInfo> _links;

		/// <summary>
		/// Command for showing product image.
		/// </summary>
		private RelayCommand<string> _showImageCommand;

		/// <summary>
		/// Command for showing product link.
		/// </summary>
		private RelayCommand<string> _showLinkCommand;

		/// <summary>
		/// Separator id for links item.
		/// </summary>
		private const string SeparatorLinks = "Links";

		/// <summary>
		/// Separator id for attributes item.
		/// </summary>
		private const string SeparatorAttributes = "Attributes";
		#endregion

		#region ctor

		/// <summary>
		/// Instantiates a new instance of the <see cref="ProductCollectQRDetailsPresenter"/> class.
		/// </summary>
		/// <param name="operationService">OperationService object.</param>
		public ProductCollectQRDetailsPresenter(IOperationService operationService) {
			_operationService = operationService;
		}
		#endregion

		#region Commands

		/// <summary>
		/// Command for showing product image.
		/// </summary>
		protected RelayCommand<string> ShowImageCommand {
			get {
				// The command is created on first access and the same instance is returned
				// afterwards, so the registered command and the one the view invokes are the same
				// object. The string parameter is ignored because the image belongs to the product
				// itself.
				return _showImageCommand ??
				       (_showImageCommand = new RelayCommand<string>(
					        async dataMember => { await ShowProductImageAsync(); }));
			}
		}

		/// <summary>
		/// Command for showing product link.
		/// </summary>
		protected RelayCommand<string> ShowLinkCommand {
			get {
				// The parameter is the data member of the clicked link item, which
				// ShowProductLinkAsync parses back into a link ID.
				return _showLinkCommand ??
				       (_showLinkCommand = new RelayCommand<string>(
					        async dataMember => { await ShowProductLinkAsync(dataMember); }));
			}
		}

		#endregion

		#region Methods

		/// <summary>
		/// Configures the view for the current model.
		/// </summary>
		public override void ConfigureView() { }

		/// <summary>
		/// Registers the commands, loads the product and builds the view layout.
		/// </summary>
		/// <returns>A task representing the asynchronous operation.</returns>
		protected override async Task OnBeginLoadViewDataAsync() {
			// These literals must match nameof(ShowImageCommand) and nameof(ShowLinkCommand), used
			// as CommandName in AddCustumAttributesItems. Renaming a property changes nameof but
			// not the literal, so the link items would stop finding their command.
			RegisterCommand("ShowImageCommand", ShowImageCommand);
			RegisterCommand("ShowLinkCommand", ShowLinkCommand);

			await base.OnBeginLoadViewDataAsync();

			// Registers the product's custom attributes as properties of the row item type, so the
			// label items later bound by attribute.Name have a property to read.
			CustomAttributesHelper.AddCustomAttributeProperties<ProductCollectQRRowItem>(
				CustomAttributeInfo.GetByEntity(
					CustomAttributeEntity.Product));

			_product = new ProductCollectQRRowItem(
				ProductInfo.GetByID(View.ProductID));

			// The links are kept in _links, which serves three purposes: link properties on the
			// row item, link items in the layout, and the lookup in ShowProductLinkAsync.
			_links = ProductLinkInfo.GetByProductID(View.ProductID);
			_product.AddLinkProperties(_links);

			View.Title = _product.BusinessObject.DisplayName;

			// Without a current visit the subtitle is left for OnLoadDataAsync, which takes the
			// customer name from the loaded results instead.
			if (ApplicationContext.Current.CurrentVisit != null) {
				View.Subtitle = ApplicationContext.Current.CurrentVisit.CustomerInfo?.Name;
			}

			// Each entry is a pair whose two items are passed to QuestionProductRowItem around the
			// product ID. The list is sorted by question Position, which fixes the order of the
			// question editors in the layout.
			var questionLinks = _operationService.QuestionnaireManager
			                                     .GetQuestionLinkInfosForProduct(View.ProductID);

			_questionProductRowItems = questionLinks
				.Select(
					p => new QuestionProductRowItem(
						     p.Item1,
						     _product.ID,
						     p.Item2))
				.OrderBy(q => q.BusinessObject.Position)
				.ToList();

			// All items are added between BeginUpdateLayout and EndUpdateLayout.
			View.BeginUpdateLayout();

			// The call order sets the order of the groups in the layout. Each method closes its
			// group with a page break item, although the attribute group only gets one when
			// attributes exist.
			AddCollectQRItems();
			AddGeneralItems();
			AddCustumAttributesItems();

			View.EndUpdateLayout(false);
		}

		/// <summary>
		/// Configures rebinding of the view's data source to reflect any changes.
		/// </summary>
		public override void RebindData() { }

		/// <summary>
		/// Loads the question results and binds the product to the view.
		/// </summary>
		/// <returns>A task representing the asynchronous operation.</returns>
		protected override Task OnLoadDataAsync() {
			// These are static, so every QuestionProductRowItem shares them. They must be set
			// before LoadProductResults and GetCustomerNameFromResults below read them.
			QuestionProductRowItem.ProductInfoResults = _operationService.QuestionnaireManager.GetProductInfoResults();
			QuestionProductRowItem.HistoryProductInfoResults = _operationService.QuestionnaireManager.GetHistoryProductInfoResults();

			if (ApplicationContext.Current.CurrentVisit == null) {
				View.Subtitle = GetCustomerNameFromResults();
			}

			// The property name from GetQuestionPropertyName is the same data member
			// AddCollectQRItems gave the question's editor. Adding the dynamic property under that
			// name, with the current response as its value, is what lets the editor bind to it.
			foreach (var rowItem in _questionProductRowItems) {
				rowItem.LoadProductResults();

				var dataMember = rowItem.GetQuestionPropertyName();

				_product.AddDynamicProperty(
					dataMember,
					rowItem.ResponseValueType,
					null,
					rowItem.GetResponseValue());

				var item = View.GetItemProperties<DetailItemDescriptor>(dataMember);

				// Only the DetailHistory descriptors carry history. The type pattern is also false
				// when no item was found, so questions without an editor are skipped here.
				if (item is IDetailHistoryInfo historyInfo) {
					historyInfo.HistoryLabel = rowItem.GetHistoryInfo();
					historyInfo.HistoryValue = rowItem.GetHistoryValue();
					View.UpdateItemProperties(item);
				}
			}

			// The data source is set only after every dynamic property exists, so binding sees all
			// question members.
			View.DataSource = _product;

			// The handler is subscribed last, so only changes made after binding reach
			// OnProductPropertyChanged and SaveResult.
			_product.PropertyChanged += OnProductPropertyChanged;

			return Task.CompletedTask;
		}

		/// <summary>
		/// Configures unloading of data when the view is deactivated or disposed.
		/// </summary>
		protected override void OnUnloadData() {
			// _product is null if unloading happens before OnBeginLoadViewDataAsync created it.
			if (_product != null) {
				_product.PropertyChanged -= OnProductPropertyChanged;
			}

			base.OnUnloadData();
		}

		/// <summary>
		/// Handles changed property for product event.
		/// </summary>
		/// <param name="sender">The event sender.</param>
		/// <param name="e">The event arguments.</param>
		private void OnProductPropertyChanged(object sender, PropertyChangedEventArgs e) {
			// Only names that parse as question properties are handled; general, link and
			// attribute properties fall through untouched.
			if (QuestionProductRowItem.TryGetQuestionID(e.PropertyName, out var questionID)) {
				var productItem = _questionProductRowItems.Find(p => p.ID == questionID);
				var value = _product.GetPropertyValue(e.PropertyName);

				productItem.SaveResult(value);

				var newValue = productItem.GetResponseValue();

				// SaveResult may store a value whose response form differs from what was typed,
				// and the row item's value is then written back. Writing only when the two differ
				// means a repeated notification finds equal values and stops, instead of looping.
				if (!Equals(value, newValue)) {
					_product.SetPropertyValue(e.PropertyName, newValue);
				}
			}
		}

		/// <summary>
		/// Adds collect QR product items to the view layout.
		/// </summary>
		private void AddCollectQRItems() {
			// A read-only view disables every question editor, but they are still shown.
			var enabled = !View.IsReadOnly;

			foreach (var questionItem in _questionProductRowItems) {
				var question = questionItem.BusinessObject;
				var dataMember = questionItem.GetQuestionPropertyName();
				var answerClass = questionItem.BusinessObject.AnswerClass;

				// Each answer type maps to an editor. Text-like and barcode answers share one
				// single-line text editor, while BigText gets a three-line editor.
				switch (answerClass.AnswerType) {
					case AnswerTypes.BigText:
						View.AddCustomItem(
							new DetailHistoryTextItemDescriptor(
								question.Name,
								dataMember,
								500) {
								Multiline = true,
								Lines = 3,
								Enabled = enabled,
								Mandatory = questionItem.IsMandatory
							});
						break;

					case AnswerTypes.Text:
					case AnswerTypes.BarcodeIn:
					case AnswerTypes.Barcode:
					case AnswerTypes.BarcodeOut:
						View.AddCustomItem(
							new DetailHistoryTextItemDescriptor(
								question.Name,
								dataMember,
								60) {
								Enabled = enabled,
								Mandatory = questionItem.IsMandatory
							});
						break;

					case AnswerTypes.Integer:
						View.AddCustomItem(
							new DetailHistoryNumericItemDescriptor(
								question.Name,
								dataMember,
								0) {
								AllowEmptyValue = true,
								MaxValue = int.MaxValue,
								Enabled = enabled,
								Mandatory = questionItem.IsMandatory
							});
						break;

					// MaxValue is int.MaxValue (2147483647) shifted two decimal places,
					// 21474836.47, matching the 2 passed where the Integer case passes 0.
					case AnswerTypes.Real:
						View.AddCustomItem(
							new DetailHistoryNumericItemDescriptor(
								question.Name,
								dataMember,
								2) {
								AllowEmptyValue = true,
								MaxValue = 21474836.47m,
								Enabled = enabled,
								Mandatory = questionItem.IsMandatory
							});
						break;

					case AnswerTypes.Date:
						View.AddCustomItem(
							new DetailHistoryDateTimeItemDescriptor(
								question.Name,
								dataMember,
								DateTimePickerStyle.DateOnly) {
								AllowEmptyDate = true,
								Enabled = enabled,
								Mandatory = questionItem.IsMandatory
							});
						break;

					case AnswerTypes.Time:
						View.AddCustomItem(
							new DetailHistoryDateTimeItemDescriptor(
								question.Name,
								dataMember,
								DateTimePickerStyle.TimeOnly) {
								AllowEmptyDate = true,
								Enabled = enabled,
								Mandatory = questionItem.IsMandatory
							});
						break;

					// Entries bind by their ID and Name members. Inactive entries are hidden
					// except when View.IsHistory is true.
					case AnswerTypes.List:
						View.AddCustomItem(
							new DetailHistoryComboBoxItemDescriptor(
								question.Name,
								dataMember,
								"ID",
								"Name",
								answerClass.GetNamedItems()) {
								HideInactiveEntries = !View.IsHistory,
								AllowEmptySelection = true,
								Enabled = enabled,
								Mandatory = questionItem.IsMandatory
							});
						break;

					// The radio variants allow one choice, while the MultipleChoice and Check
					// variants below set MultipleChoices to true. Both read their options from
					// GetNamedItems.
					case AnswerTypes.Radio:
					case AnswerTypes.RadioTitle:
					case AnswerTypes.RadioText:
						View.AddCustomItem(
							new DetailHistoryChoiceItemDescriptor(question.Name, dataMember) {
								MultipleChoices = false,
								Items = question.AnswerClass.GetNamedItems(),
								Enabled = enabled,
								Mandatory = questionItem.IsMandatory
							});
						break;

					case AnswerTypes.MultipleChoice:
					case AnswerTypes.Check:
					case AnswerTypes.CheckTitle:
						View.AddCustomItem(
							new DetailHistoryChoiceItemDescriptor(question.Name, dataMember) {
								MultipleChoices = true,
								Items = question.AnswerClass.GetNamedItems(),
								Enabled = enabled,
								Mandatory = questionItem.IsMandatory
							});
						break;

					// Answer types not listed get no editor, although OnLoadDataAsync still adds
					// their dynamic property.
					default: break;
				}
			}
			View.AddPageBreakItem(new DetailItemDescriptor(Resources.ProductInfo_TabInformation, null));
		}

		/// <summary>
		/// Adds general product items to the view layout.
		/// </summary>
		private void AddGeneralItems() {
			// ProductFilters decides how many filter labels are visible. Filter 1 is always
			// visible, filter 2 when the setting is at least 2, and filter 3 when it is at least
			// 3. With 2, filters 1 and 2 show and 3 is hidden; with 0, filter 1 still shows.
			var filtersLength = ApplicationContext.Current.GetSetting<int>("ProductFilters");
			var filter1Text = ApplicationContext.Current.GetSetting<string>("ProductFilter1");
			var filter2Text = ApplicationContext.Current.GetSetting<string>("ProductFilter2");
			var filter3Text = ApplicationContext.Current.GetSetting<string>("ProductFilter3");

			// nameof(_product.Code) yields "Code", the property name on the bound row item, so
			// renaming the property keeps the binding in step.
			View.AddLabelItem(
				new DetailItemDescriptor(Resources.CommonTexts_Code, nameof(_product.Code)) {
					ImageName = "OperationCode"
				});
			View.AddLabelItem(
				new DetailItemDescriptor(Resources.CommonTexts_Name, nameof(_product.DisplayName)) {
					ImageName = "ProductPlaceholder"
				});
			View.AddLabelItem(
				new DetailItemDescriptor(filter1Text, nameof(_product.Filter1)) {
					Visible = true
				});
			View.AddLabelItem(
				new DetailItemDescriptor(filter2Text, nameof(_product.Filter2)) {
					Visible = filtersLength >= 2
				});
			View.AddLabelItem(
				new DetailItemDescriptor(filter3Text, nameof(_product.Filter3)) {
					Visible = filtersLength >= 3
				});
			View.AddLabelItem(
				new DetailItemDescriptor(Resources.CommonTexts_MeasureUnit, nameof(_product.MeasureUnit)) {
					ImageName = "OperationMeasureUnit"
				});
			View.AddLabelItem(
				new DetailItemDescriptor(Resources.CommonTexts_Weight, nameof(_product.FormattedWeight)) {
					ImageName = "OperationWeight"
				});

			View.AddPageBreakItem(new DetailItemDescriptor(Resources.CommonTexts_General, null));
		}

		/// <summary>
		/// Adds custom attributes product items to the view layout.
		/// </summary>
		private void AddCustumAttributesItems() {
			// The Links separator is added only when an image or a link will sit under it. The
			// Attributes separator below also appears only in that case, so attributes without
			// links have no separator heading.
			var hasImageOrLink = !string.IsNullOrEmpty(_product.ImageLink) || _links.Count > 0;

			if (hasImageOrLink) {
				View.AddSeparatorItem(
					new DetailSeparatorItemDescriptor(Resources.Operations_Links) {
						Name = SeparatorLinks,
						Collapsible = true
					});
			}

			if (!string.IsNullOrEmpty(_product.ImageLink)) {
				View.AddLinkItem(
					new DetailLinkItemDescriptor(
						Resources.CommonTexts_Image,
						nameof(_product.ImageLink)) { CommandName = nameof(ShowImageCommand) });
			}

			// Each link's data member comes from GetLinkPropertyName(link.ID), matching the
			// properties from AddLinkProperties; that same string reaches ShowLinkCommand when the
			// item is clicked.
			if (!_links.IsNullOrEmpty()) {
				foreach (var link in _links) {
					View.AddLinkItem(
						new DetailLinkItemDescriptor(
							string.Format("Link {0}", link.Position),
							ProductCollectQRRowItem.GetLinkPropertyName(link.ID))
						{ CommandName = nameof(ShowLinkCommand) });
				}
			}

			// This fetches the same attribute list that OnBeginLoadViewDataAsync registered as
			// properties.
			var customAttributes = CustomAttributeInfo.GetByEntity(CustomAttributeEntity.Product);

			if (customAttributes.Count > 0) {
				if (hasImageOrLink) {
					View.AddSeparatorItem(
						new DetailSeparatorItemDescriptor(Resources.Operations_Attributes) {
							Name = SeparatorAttributes,
							Collapsible = true
						});
				}

				foreach (var attribute in customAttributes) {
					// Every listed type currently yields the same plain label item. Types not
					// listed get no item.
					switch (attribute.Type) {
						case CustomAttributeType.Text:
						case CustomAttributeType.Period:
						case CustomAttributeType.List:
						case CustomAttributeType.Hierarchy:
							View.AddLabelItem(
								new DetailItemDescriptor(
									attribute.ColumnText,
									attribute.Name));
							break;

						case CustomAttributeType.Decimal:
							View.AddLabelItem(
								new DetailItemDescriptor(
									attribute.ColumnText,
									attribute.Name));
							break;

						case CustomAttributeType.Boolean:
						case CustomAttributeType.Integer:
							View.AddLabelItem(
								new DetailItemDescriptor(
									attribute.ColumnText,
									attribute.Name));
							break;

						case CustomAttributeType.Date:
							View.AddLabelItem(
								new DetailItemDescriptor(
									attribute.ColumnText,
									attribute.Name)
								);
							break;
					}
				}

				// The Other page break is added only when attributes exist, so a product without
				// attributes has no page break after this group.
				View.AddPageBreakItem(new DetailItemDescriptor(Resources.CommonTexts_Other, null));
			}
		}

		private async Task ShowProductImageAsync() {
			// The picture view is disposed once the awaited dialog, offering only an OK button,
			// has closed.
			using (var pictureView = GetView<IEditPictureView>()) {
				pictureView.PictureContextInfo = null;
				pictureView.PictureItem = new PictureInfoRowItem(_product.BusinessObject.GetPictureInfo());
				pictureView.StorageOptions = _product.BusinessObject.GetPictureStorage();

				await View.DisplayPresentationViewAsync(
					pictureView,
					PredefinedButtons.OK);
			}
		}

		private async Task ShowProductLinkAsync(string dataMember) {
			// Names that do not parse, or IDs missing from _links, end the method without any
			// feedback.
			if (ProductCollectQRRowItem.TryGetLinkID(dataMember, out var id)) {
				var link = _links.Find(x => x.ID == id);

				if (link != null) {
					// Any exception from opening the URL is reported as an invalid URL
					// notification instead of propagating.
					try {
						base.View.OpenProductLink(link.Url);
					}
					catch {
						await View.ShowNotificationAsync(
							Resources.ValidationMessages_InvalidUrl);
					}
				}
			}
		}

		/// <summary>
		/// Gets the name of the customer from results.
		/// </summary>
		/// <returns>A string value containing the name of the customer.</returns>
		private string GetCustomerNameFromResults() {
			// The first result whose CustomerID resolves to a customer supplies the name, in the
			// collection's enumeration order. An empty collection, or none resolving, gives null.
			foreach (var result in QuestionProductRowItem.ProductInfoResults) {
				var customer = CustomerInfo.GetByID(result.Value.CustomerID);
				if (customer != null) {
					return customer.Name;
				}
			}
			return null;
		}
		#endregion

	}
}
