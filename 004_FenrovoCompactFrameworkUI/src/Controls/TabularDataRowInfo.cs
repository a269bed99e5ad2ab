/*
 * Describes one kind of row: its layout resource id, its holder type and an optional factory for
 * the holder. Two infos are equal when layout id and holder type match, and the hash is built from
 * the same two values, so the factory plays no part in equality.
 */
using System;
using Fenrovo.CompactFramework.Utils;
using AView = Android.Views.View;
using IEquatable = System.IEquatable<Fenrovo.CompactFramework.UI.Controls.TabularDataRowInfo>;

namespace Fenrovo.CompactFramework.UI.Controls
{
    public class TabularDataRowInfo : IEquatable
    {
        public TabularDataRowInfo(int rowLayoutId, Type viewHolderType, Func<AView, TabularDataRowViewHolder> viewHolderCreator = null)
        {
            RowLayoutId = rowLayoutId;
            ViewHolderType = viewHolderType;
            ViewHolderCreator = viewHolderCreator;
        }

        public int RowLayoutId { get; }

        public Type ViewHolderType { get; }

        public Func<AView, TabularDataRowViewHolder> ViewHolderCreator { get; }

        public override int GetHashCode()
        {
            return HashHelper.GetHashCode(RowLayoutId, ViewHolderType);
        }

        public override bool Equals(object obj)
        {
            if (obj == null)
                return false;

            if (ReferenceEquals(this, obj))
                return true;

            // Requires the exact type, so an instance of a derived type never equals an instance
            // of this type.
            if (obj.GetType() != typeof(TabularDataRowInfo))
                return false;

            return Equals((TabularDataRowInfo)obj);
        }

        public bool Equals(TabularDataRowInfo other)
        {
            if (other == null)
                return false;

            if (ReferenceEquals(this, other))
                return true;

            return RowLayoutId == other.RowLayoutId && ViewHolderType == other.ViewHolderType;
        }
    }
}
