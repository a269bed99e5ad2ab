using System.Collections.Generic;
using System.Threading.Tasks;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.Taltedex.Business.Model;
using Fenrovo.Taltedex.Business.Model.Pictures;
using Fenrovo.Taltedex.Business.Model.Questionnaires.IR;

namespace Fenrovo.Taltedex.Presenters.Pictures
{
    /// <summary>
    /// List of shelf-recognition pictures. TakeIRPictures returns a session result for a picture in
    /// the given context.
    /// </summary>
    public interface IIRPictures2View : IListView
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
        #region Metode

        /// <summary>
        /// Overload returnabil pentru a valida minimalul de poze necesare
        /// bifarii unei actiuni.
        /// </summary>
        /// <param name="pictureItem"></param>
        /// <param name="contextInfo"></param>
        /// <returns></returns>
        Task<IRTaltedexSessionResult> TakeIRPictures(IRPictureInfoRowItem pictureItem, IRPictureContextInfo contextInfo);
        #endregion
    }
}
