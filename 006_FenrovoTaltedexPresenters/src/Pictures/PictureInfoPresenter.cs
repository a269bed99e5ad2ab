/*
 * Shows a picture's comment and tags on up to two tabs, and writes the edits back to the view's
 * PictureData on save. OnLoadDataAsync adds the comment tab when commenting is allowed and the tag
 * tab when tags are available. It also builds _pictureTagItems, a name-sorted list of row items
 * pre-selected from the picture's current tags. HandleSelection mirrors checkbox changes into that
 * list. SaveDataAsync and RebindData read it only under the same available-tags condition that
 * created it.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.CompactFramework.Collections;
using Fenrovo.CompactFramework.ComponentModel;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.Taltedex.Business.Model.Pictures;
using Resources = Fenrovo.Taltedex.Presenters.Properties.Resources;

namespace Fenrovo.Taltedex.Presenters.Pictures
{
  public class PictureInfoPresenter : ViewPresenter<IPictureInfoView>
  {
    public override void ConfigureView()
    {
      View.Title = Resources.Pictures_PictureInfoTitle;
    }

    protected override Task OnLoadDataAsync()
    {
      // Records whether any tab was added, so SelectTab(0) runs only when index 0 exists.
      var tabSelected = false;
      if (View.AllowComment)
      {
        ((ITabView)View).AddTab(new TabInfo
          (PictureInfoCategory.Comment.ToString(), Resources.PictureInfoCategory_Comment) { Tag = PictureInfoCategory.Comment });
        View.AddCommentItem(new DetailTextItemDescriptor(Resources.CommonTexts_Comment, null, 255)
        {
          Multiline = true,
          Lines = 10,
          Text = View.PictureData.Comment,
          Enabled = View.AllowUpdate
        });
        tabSelected = true;
      }
      if (!View.AvailableTags.IsNullOrEmpty())
      {
        ((ITabView)View).AddTab(new TabInfo
          (PictureInfoCategory.Tags.ToString(), Resources.PictureInfoCategory_Tags) { Tag = PictureInfoCategory.Tags });
        // Must run before SetTagsDataSource, because it is what creates _pictureTagItems.
        LoadPictureTags();
        View.SetTagsDataSource(_pictureTagItems);
        tabSelected = true;
      }

      if (tabSelected)
      {
        ((ITabView)View).SelectTab(0);
      }
      return Task.CompletedTask;
    }

    public override void RebindData()
    {
      // Same guard as in loading, so _pictureTagItems has been built whenever it is rebound here.
      if (!View.AvailableTags.IsNullOrEmpty())
      {
        View.SetTagsDataSource(_pictureTagItems);
      }
    }

    /// <summary>
    /// Reports a change whenever the view allows updates, without comparing any values.
    /// </summary>
    public override bool IsDataChanged() => View.AllowUpdate;

    public override Task<bool> SaveDataAsync()
    {
      var comment = View.GetComment();
      // The stored comment is overwritten only when Compare finds the texts different.
      if (string.Compare(View.PictureData.Comment, comment) != 0)
      {
        View.PictureData.Comment = comment;
      }
      if (!View.AvailableTags.IsNullOrEmpty())
      {
        // The query is deferred and runs once for each Select below, over the same collection in
        // the same order, so Tags[i] and TagIDs[i] describe the same item.
        var selectedTags = (from t in _pictureTagItems
                            where t.Selected
                            select t);
        View.PictureData.Tags = selectedTags?.Select(x => x.Name).ToArray() ?? new string[] { };
        View.PictureData.TagIDs = selectedTags?.Select(x => x.ID).ToArray() ?? new int[] { };
      }
      return Task.FromResult(true);
    }

    #region Tags

    /// <summary>
    /// Null until LoadPictureTags runs; shared by load, rebind, save and HandleSelection.
    /// </summary>
    private BusinessObjectCollection<PictureTagRowItem> _pictureTagItems;

    private void LoadPictureTags()
    {
      var availableTags = new List<PictureTag>(View.AvailableTags);
      // Keeps only the picture's tags whose names appear among the available tags; for example,
      // tags {"a","x"} with available {"a","b"} pre-select only "a". A null result is read as
      // nothing selected. Since save rebuilds Tags from the available items, "x" is dropped.
      var initialTags = !View.PictureData.Tags.IsNullOrEmpty() ? View.PictureData.Tags.Where(_ => View.AvailableTags.Any(a => a.Name == _)) : null;
      var items = new BindingList<PictureTagRowItem>();
      foreach (var tag in availableTags)
      {
        var item = new PictureTagRowItem(tag);
        item.Selected = initialTags?.Contains(item.Name) ?? false;
        items.Add(item);
      }
      _pictureTagItems = new BusinessObjectCollection<PictureTagRowItem>(items);
      // Rows appear sorted by tag name, ascending.
      _pictureTagItems.ApplySort(new PropertySortDescriptor(nameof(PictureTagRowItem.Name), SortDirection.Ascending));
    }

    /// <summary>
    /// Finds the collection's item by Name and copies the passed item's Selected flag onto it, so a
    /// separate row instance from the view still updates saved state.
    /// </summary>
    public void HandleSelection(PictureTagRowItem tagRowItem) => _pictureTagItems.FirstOrDefault(t => t.Name == tagRowItem.Name).Selected = tagRowItem.Selected;

    #endregion

  }
}
