/*
 * Holds the state of one action offered for a row of tabular data: a fixed name, plus text,
 * background color, image name and visibility that can change. Each settable property raises
 * PropertyChanged only when the new value differs from the stored one, so a bound view refreshes
 * only on real changes. A static factory builds a preset delete action.
 */
using System;
using System.ComponentModel;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using static Android.Support.V7.Widget.RecyclerView;
using static Android.Graphics.Paint;
using Fenrovo.CompactFramework.UI.Properties;
using Android.Graphics;

namespace Fenrovo.CompactFramework.UI.Controls
{
    public class TabularDataRowAction : INotifyPropertyChanged
    {
        /// <summary>
        /// Subscribers can compare event names against these constants; BackgroundColor and
        /// ImageName are raised with inline strings instead.
        /// </summary>
        public const string TextProperty = "Text";
        public const string VisibleProperty = "Visible";

        private String _text;
        private Color _backgroundColor;
        private String _imageName;
        /// <summary>
        /// Actions start visible, so setting Visible to true on a new instance raises no event.
        /// </summary>
        private bool _visible = true;

        public TabularDataRowAction(String name, String text)
        {
            this.Name = name;
            // The backing field is written directly, so construction raises no PropertyChanged.
            _text = text;
        }

        public String Name { get; }
        public String Text
        {
            get => _text;
            set
            {
                if (_text != value)
                {
                    _text = value;
                    OnPropertyChanged(TextProperty);
                }
            }
        }
        public Color BackgroundColor
        {
            get => _backgroundColor;
            set
            {
                if (_backgroundColor != value)
                {
                    _backgroundColor = value;
                    OnPropertyChanged("BackgroundColor");
                }
            }
        }
        public String ImageName
        {
            get => _imageName;
            set
            {
                if (_imageName != value)
                {
                    _imageName = value;
                    OnPropertyChanged("ImageName");
                }
            }
        }
        public bool Visible
        {
            get => _visible;
            set
            {
                if (_visible != value)
                {
                    _visible = value;
                    OnPropertyChanged(VisibleProperty);
                }
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string propertyName)
        {
            // With no subscribers the null-conditional call skips raising the event.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        public static TabularDataRowAction CreateDeleteAction(string name = null, string text = null)
        {
            // Null arguments fall back to "Delete" and the resource text, so CreateDeleteAction()
            // yields Name "Delete". The initializer's setters fire events before anyone can have
            // subscribed.
            return new TabularDataRowAction(name ?? "Delete", text ?? Resources.CommonTexts_Delete)
            {
                ImageName = "ActionDelete",
                BackgroundColor = UIHelper.WarningColor
            };
        }
    }
}
