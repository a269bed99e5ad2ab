using Fenrovo.CompactFramework.Presentation;
using Fenrovo.Taltedex.Business.Model.Pictures;
using System.Collections.Generic;

namespace Fenrovo.Taltedex.Presenters.Pictures
{
    /// <summary>
    /// List of shelf-recognition pictures, filtered by questionnaire IDs. It has the same
    /// properties as IIRPictures2View but no TakeIRPictures.
    /// </summary>
    public interface IIRPicturesView : IListView
    {
        #region Proprietati

        /// <summary>
        /// Un set de chestionare prin intermediul carora se vor trimite 
        /// fisiere procesat cu ajutorul Mendix-ului.
        /// </summary>
        IRPictureContextInfo PictureContextInfo { get; set; }

        /// <summary>
        /// Un flag care defineste optiunea ce va afisa toate chestionarele de IR sau
        /// numai chestionarele caracteristcie sesiunea in curs
        /// </summary>
        IList<int> IRQuestionnaireIDs { get; set; }

        /// <summary>
        /// Instructiunea ce va trimite catre grafic in ceea ce priveste codurile
        /// de QID ale IR-urilor anume, atunci cand chestionarul se deschide
        /// cu codul respectiv, spre deosebire de popularea listei generale in 
        /// care chestionarul IR nu se va face decat prin selectarea explicita a 
        /// userului.
        /// </summary>
        IList<int> SelectedQuestionnaireIDs { get; set; }
        #endregion
    }
}
