using Fenrovo.CompactFramework.Presentation;
using Fenrovo.Taltedex.Business.Model;
using Fenrovo.Taltedex.Business.Model.Printing;

namespace Fenrovo.Taltedex.Presenters.Printing
{
    /// <summary>
    /// Print setup for a document. DocumentType and PrintOperation pick what is printed.
    /// </summary>
    public interface IPrintConfigurationView : IDetailView
    {
        #region Proprietati

        /// <summary>
        /// Daca programatorul doreste reimprimarea documentului trebuie sa seteze true
        /// in caz contrar se va lua in calcul comportamenul clasic in interfatza de  principala.
        /// </summary>
        bool Reprint { get; set; }

        /// <summary>
        /// Pentru a stii anume documentul ce urmeaza sa fie printat venit in pointerul de main view.
        /// </summary>
        DocumentType DocumentType { get; set; }

        /// <summary>
        /// Te duce cu optiunea specifica PrintOperationului anume.
        /// </summary>
        Business.Model.PrintOperation PrintOperation { get; set; }

        /// <summary>
        /// O variabila ce controleaza backgrondul clasic de mainview 
        /// pentru a nu permite reporniri a ctaloagelor de print.
        /// </summary>
        bool AllowLinkedTemplatePrint { get; set; }

        /// <summary>
        /// The print settings being edited.
        /// </summary>
        PrintConfigurationInfo PrintConfiguration { get; set; }
        #endregion
    }
}
