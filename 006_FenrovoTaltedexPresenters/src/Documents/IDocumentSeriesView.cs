/*
 * List view contract carrying a DocumentType, a PrintLayoutInfo and a flag named for mandatory
 * series activation.
 */
using System;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.Taltedex.Business.Model;
using Fenrovo.Taltedex.Business.Model.Printing;

namespace Fenrovo.Taltedex.Presenters.Documents
{
    public interface IDocumentSeriesView: IListView
    {
        Boolean MandatorySeriesActivation { get; set; }
        DocumentType DocumentType { get; set; }
        PrintLayoutInfo PrintLayout { get; set; }
    }
}
