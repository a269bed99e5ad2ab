/*
 * Carries the title and picture context for the pictures view, and names PicturesActivity as the
 * activity to start. Its JSON hooks write both values and read them back by property name, handing
 * any other property to ListViewProxy.
 */
using Android.App;
using Newtonsoft.Json;
using Fenrovo.Taltedex.Business;
using Fenrovo.Taltedex.Business.Model.Pictures;
using Fenrovo.Taltedex.Presenters.Pictures;
using Fenrovo.CompactFramework.Serialization;
using Fenrovo.CompactFramework.UI;

namespace Fenrovo.Taltedex.Pictures
{
    public class PicturesViewProxy : ListViewProxy, IPicturesView
    {
        public PicturesViewProxy() 
            : base(typeof(PicturesActivity))
        {
        }

        public IPictureContextInfo PictureContextInfo { get; set; }

        /// <summary>
        /// The context travels with the proxy, so the activity started from its intent (or
        /// created again after its process ended) gets it back for its fragment arguments.
        /// </summary>
        protected override void OnWriteJson(JsonTextWriter writer)
        {
            base.OnWriteJson(writer);

            writer.WritePropertyValue("Title", Title);
            // Written with the custom-object writer, which must stay paired with
            // ReadPropertyCustomObject in OnReadJson.
            writer.WritePropertyCustomObject(nameof(PictureContextInfo), PictureContextInfo);
        }

        protected override void OnReadJson(JsonTextReader reader, string currentProperty)
        {
            switch (currentProperty)
            {
                case "Title":
                    // If no string value can be read, Title stays unchanged.
                    if (reader.TryReadPropertyValue(out string title))
                    {
                        Title = title;
                    }
                    break;
                case nameof(PictureContextInfo):
                    // The as cast leaves the property null if the object read does not implement
                    // IPictureContextInfo.
                    PictureContextInfo = reader.ReadPropertyCustomObject() as IPictureContextInfo;
                    break;
                default:
                    base.OnReadJson(reader, currentProperty);
                    break;
            }
        }
    }
}
