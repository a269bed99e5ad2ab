/*
 * Internal enumeration of thirteen item kinds, from Label through Separator.
 */
using System;

namespace Fenrovo.CompactFramework.UI.Controls
{
    internal enum DetailItemType { Label, Text, Numeric, CheckBox, ComboBox, UpDown, Button, Link, DateTime, Period, Map, PageBreak, Separator }
}
