/*
 * Concatenates the regions, in collection order, into the plain string that SpannedTextView spans
 * over. Each region's Indentation is written as that many tab characters before its text.
 */
using System;
using System.Text;
using Fenrovo.CompactFramework.Collections;

namespace Fenrovo.CompactFramework.UI.Controls
{
    public class RegionCollection : ObservableCollection<Region>
    {
        public String ComposeText()
        {
            StringBuilder stringBuilder = new StringBuilder();

            foreach (Region region in this)
            {
                if (region.Indentation > 0)
                {
                    // The tab count matches what Region.Length adds, which keeps the span offsets
                    // in Render aligned with this string.
                    stringBuilder.Append('\t', region.Indentation);
                }

                stringBuilder.Append(region.Text);
            }

            return stringBuilder.ToString();
        }
    }
}
