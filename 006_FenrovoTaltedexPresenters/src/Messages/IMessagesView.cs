/*
 * Tabbed list view contract reporting the selected message category, with a flag named for
 * verifying read messages.
 */
using System;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.Taltedex.Business.Model;

namespace Fenrovo.Taltedex.Presenters.Messages
{
    public interface IMessagesView : IListView, ITabView
    {
        MessageCategories SelectedCategory { get; }
        Boolean VerifyReadMessages { get; set; }
    }
}
