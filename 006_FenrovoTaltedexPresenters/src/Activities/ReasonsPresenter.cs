using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.CompactFramework.Collections;
using Fenrovo.CompactFramework.ComponentModel;
using Fenrovo.CompactFramework.ComponentModel.Commands;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.Taltedex.Business.Model;
using Fenrovo.Taltedex.Business.Model.Activities;
using Fenrovo.Taltedex.Presenters.Properties;
using System;
using System.Linq;
using System.Threading.Tasks;

namespace Fenrovo.Taltedex.Presenters.Activities
{
    /// <summary>
    /// RowItem für die Anzeige der Entschuldigungsgründe im Dialog.
    /// </summary>
    public class ReasonInfoRowItem : RowItem<ReasonInfoRowItem, ReasonInfo>, ISelectableObject
    {
        #region Felder

        /// <summary>
        /// Feld der selektierten Eigenschaft.
        /// </summary>
        private bool _selected;

        #endregion

        #region Konstruktoren

        /// <summary>
        /// Konstruktor. Erstellt ein neues Objekt <see cref="ReasonInfoRowItem" />.
        /// </summary>
        public ReasonInfoRowItem()
            : base()
        {
            // Parameterloser Konstruktor.
        }

        /// <summary>
        /// Konstruktor. Erstellt ein neues Objekt <see cref="ReasonInfoRowItem" />.
        /// </summary>
        /// <param name="reason">Grund für die Entschuldigung.</param>
        public ReasonInfoRowItem(ReasonInfo reason)
            : base(reason)
        {
        }

        #endregion

        #region Eigenschaften

        /// <summary>ProperyName für die Eigenschaft <see cref="Selected"/>.</summary>
        public const string SelectedProperty = "Selected";

        /// <summary>
        /// Ruft die selektierte Eigenschaft ab oder legt diese fest.
        /// </summary>
        public bool Selected
        {
            get
            {
                return _selected;
            }
            set
            {
                // The change is applied only if the value differs and OnPropertyChanging accepts
                // it; the handler may alter value through the ref parameter.
                if (_selected != value && OnPropertyChanging(SelectedProperty, ref value))
                {
                    _selected = value;
                    OnPropertyChanged(SelectedProperty);
                }
            }
        }

        /// <summary>
        /// Ruft den Namen der Entschuldigung für die Anzeige im Dialog ab.
        /// </summary>
        public String Name
        {
            // Requires a business object; the parameterless constructor leaves none assigned here.
            get { return BusinessObject.Name; }
        }

        #endregion
    }

    /// <summary>
    /// Presenter für die Anzeige der Entschuldigungsgründe im Dialog.
    /// </summary>
    public class ReasonsPresenter : ListPresenter<ReasonInfo, ReasonInfoRowItem, IReasonsView>
    {
        #region Methoden

        /// <summary>
        /// Konfigurieren der View.
        /// </summary>
        public override void ConfigureView()
        {
            // The title depends on the reason types set on the view, so the view must provide them
            // before configuration.
            SetTitle(View.ReasonTypes);
        }

        /// <summary>
        /// Laden der Daten für die Liste.
        /// </summary>
        /// <returns>BusinessObjectCollection mit den geladenen Entschuldigungen.</returns>
        protected override BusinessObjectCollection<ReasonInfoRowItem> ProvideListItems()
        {
            // Only active reasons whose Packaging flag matches the view's UsePackagingReasons are
            // listed.
            return CreateBusinessObjectCollection(
                ReasonInfo.GetByFilter(
                    ReasonInfo.PropertyEquals("Packaging", View.UsePackagingReasons).And(ReasonInfo.ActiveObjectFilter)),
                 reason => new ReasonInfoRowItem(reason));
        }

        /// <summary>
        /// Selektiert nach dem Laden der Liste den gewählten bzw. den Standard-Entschuldigungsgrund.
        /// </summary>
        /// <returns>Eine Task.</returns>
        protected override Task OnEndLoadListDataAsync()
        {
            // A preselected ID on the view wins over the default reason; with no ID the first
            // reason marked IsDefault is chosen.
            ReasonInfoRowItem reason = View.SelectedReasonID == null ? Items.FirstOrDefault(r => r.BusinessObject.IsDefault) : Items.GetByID(View.SelectedReasonID.Value);
            // If the ID is not among the loaded reasons, or no default exists, nothing is
            // preselected.
            if (reason != null)
            {
                reason.Selected = true;
            }
            // The selection is set before the base completion so it is in place when loading ends.
            return base.OnEndLoadListDataAsync();
        }

        /// <summary>
        /// Validierung des gewählten Entschuldigungsgrundes.
        /// </summary>
        /// <returns>Resultat der Validierung.</returns>
        public ValidationResult ValidateSelectedReason()
        {
            var result = new ValidationResult(true, null);
            // At least one selected item is required; a null or empty selection fails with the
            // mandatory message.
            if ((View.GetSelectedItems()).IsNullOrEmpty())
            {
                result.IsValid = false;
                result.Message = Resources.Reasons_MandatorySelection;
            }
            return result;
        }

        /// <summary>
        /// Setzen des Anzeigetextes für die Entschuldigungsgründe.
        /// </summary>
        /// <param name="reasonTypes">Typ der Entschuldigung.</param>
        private void SetTitle(ReasonTypes reasonTypes)
        {
            var text = string.Empty;
            var caption = string.Empty;
            // Order and Sales both set takes precedence, so the combined text is shown instead of
            // either single one.
            if ((reasonTypes & (ReasonTypes.Order | ReasonTypes.Sale)) == (ReasonTypes.Order | ReasonTypes.Sale))
            {
                text = Resources.Reasons_SelectOrderSaleMissingReason;
                caption = Resources.Reasons_Caption;
            }
            else if ((reasonTypes & ReasonTypes.Order) == ReasonTypes.Order)
            {
                text = Resources.Reasons_SelectOrderMissingReason;
                caption = Resources.Reasons_CaptionOrder;
            }
            else if ((reasonTypes & ReasonTypes.Sale) == ReasonTypes.Sale)
            {
                text = Resources.Reasons_SelectSaleMissingReason;
                caption = Resources.Reasons_CaptionSale;
            }

            // If neither Order nor Sales is set, title and header are set to empty strings.
            View.Title = caption;
            View.SetHeaderText(text);
        }
        #endregion
    }
}
