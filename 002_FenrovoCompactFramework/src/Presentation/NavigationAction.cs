/*
 * A named navigation item with an AlwaysShown flag that raises a property-change notification when
 * it changes and is saved to and restored from JSON along with the base item's data.
 */
using Newtonsoft.Json;
using Fenrovo.CompactFramework.Serialization;

namespace Fenrovo.CompactFramework.Presentation
{
  public class NavigationAction : NavigationItem
  {
    /// <summary>
    /// The action that opens the item it is offered for.
    /// </summary>
    public static readonly NavigationAction Open = new NavigationAction("Open", "Open");

    protected NavigationAction()
    {
    }

    public NavigationAction(string name, string text, string description=null, string imageName=null) :
      base(name, text, description, imageName)
    {
    }

    #region AlwaysShown

    public const string AlwaysShownProperty = "AlwaysShownProperty";

    private bool _alwaysShown = false;
    public bool AlwaysShown
    {
      get { return _alwaysShown; }
      set
      {
        // The notification is raised only when the value actually changes.
        if (_alwaysShown != value)
        {
          _alwaysShown = value;
          OnPropertyChanged(AlwaysShownProperty);
        }
      }
    }
    #endregion

    #region Save - Load

    protected override void OnWriteJson(JsonTextWriter writer)
    {
      base.OnWriteJson(writer);

      // The flag is written under the field name "_alwaysShown", and OnReadJson matches that same
      // literal, so renaming the field would change the written name but not the one read back.
      writer.WritePropertyValue<bool>(nameof(_alwaysShown), _alwaysShown);
    }

    protected override void OnReadJson(JsonTextReader reader, string currentProperty)
    {
      switch (currentProperty)
      {
        case "_alwaysShown":
          reader.ReadPropertyValue(ref _alwaysShown);
          break;
        // Any property this class does not know is handed to the base class.
        default:
          base.OnReadJson(reader, currentProperty);
          break;
      }
    }
    #endregion
  }
}
