/*
 * Holds the items of a DetailView, keeps their page numbers consistent as items are added, and
 * converts the list to and from JSON. Each added item is bound to the parent view. A new page
 * break is then moved in front of the first item of the last page, and any other inserted item
 * takes the page of the item after it. Restore skips that placement by setting a flag that
 * OnCollectionChanged reads. Deserialization walks the JSON tokens and builds a descriptor and an
 * item whenever a "$descriptor" property follows resolved "$type" and "$descriptorType" values.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using Fenrovo.CompactFramework.Collections;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.CompactFramework.Reflection;

namespace Fenrovo.CompactFramework.UI.Controls
{
    public class DetailItemCollection : ObservableCollection<DetailItem>
    {
        private readonly DetailView _parent;
        /// <summary>
        /// Set only while this class calls Move itself, so that the page-break placement in
        /// OnCollectionChanged does not run again for that move.
        /// </summary>
        private bool _isInternalChange;
        /// <summary>
        /// Set only for the length of Restore, so that restored items keep their stored PageIndex
        /// and position.
        /// </summary>
        private bool _isRestoringItem;

        public DetailItemCollection(DetailView parent)
        {
            _parent = parent;
        }

        protected override void OnCollectionChanged(CollectionChangedEventArgs<DetailItem> e)
        {
            if (e.ChangeType == CollectionChangeType.Add)
            {
                // Associa item a parent
                e.Element.SetParent(_parent);
                if (!_isRestoringItem)
                {
                    // Se stò aggiungendo un PageBreak, calcola indice pagina basato sul numero di pagine
                    if (e.Element is DetailPageBreakItem)
                    {
                        // Sposta pagebreak prima del primo elemento di pagina corrente
                        if (!_isInternalChange)
                        {
                            // The count includes the break just added, so with two breaks already
                            // present and one added, pageIndex is 2.
                            int pageIndex = GetPagesCount() - 1;

                            // Items with no page yet (PageIndex -1) are given the page this break
                            // belongs to, before the break is moved.
                            for (int n = Count - 1; n >= 0; n--)
                            {
                                if (this[n].PageIndex == -1)
                                    this[n].PageIndex = pageIndex;
                            }

                            _isInternalChange = true;
                            // If no item has that page, the break stays at the index where it was
                            // inserted.
                            DetailItem firstOnPage = Items.FirstOrDefault(x => x.PageIndex == pageIndex);
                            if (firstOnPage != null)
                                Move(e.NewIndex, Items.IndexOf(firstOnPage));
                            _isInternalChange = false;
                        }
                    }
                    else
                    {
                        // Assegna pageIndex dell'elemento successivo
                        if (e.NewIndex < Count - 1)
                            e.Element.PageIndex = this[e.NewIndex + 1].PageIndex;
                    }
                }
            }

            // The base notification is raised only after parent and page fixes, so listeners see
            // the adjusted state.
            base.OnCollectionChanged(e);
        }

        public DetailItem this[string key]
        {
            // Matches either DataMember or Name and returns the first hit, or null if no item
            // matches.
            get { return Items.FirstOrDefault(x => x.DataMember == key || x.Name == key); }
        }

        public int GetPagesCount(bool onlyVisible = false)
        {
            // Compares exact runtime types, so subclasses of DetailPageBreakItem are not counted.
            // With onlyVisible, hidden breaks are excluded.
            return this.Count
                (item => typeof(DetailPageBreakItem) == item.GetType() && (!onlyVisible || item.Visible));
        }

        public DetailPageBreakItem GetPageItem(int index, bool onlyVisible = false)
        {
            var items = GetPageItems(onlyVisible);
            // An index out of range returns null instead of throwing.
            if (index >= 0 && index < items.Length)
                return items[index];
            return null;
        }

        public DetailPageBreakItem[] GetPageItems(bool onlyVisible = false)
        {
            return this.Where
                    (item => typeof(DetailPageBreakItem) == item.GetType() && (!onlyVisible || item.Visible))
                .Cast<DetailPageBreakItem>()
                .ToArray();
        }

        /// <summary>
        /// Ripristina
        /// </summary>
        internal void Restore(DetailItem item)
        {
            // The finally block clears the flag even if Add throws, so later adds still get page
            // placement.
            try
            {
                _isRestoringItem = true;
                Add(item);
            }
            finally
            {
                _isRestoringItem = false;
            }
        }


        #region Serializing / Deserializing

        public static string SerializeItems(DetailItemCollection collection)
        {
            using (var writer = new StringWriter())
            {
                using (var jsonWriter = new JsonTextWriter(writer))
                {
                    // Every item is wrapped in one JSON array and writes its own fields, which is
                    // the layout DeserializeItems reads.
                    jsonWriter.WriteStartArray();
                    foreach (var item in collection.Items)
                    {
                        item.WriteJson(jsonWriter);
                    }

                    jsonWriter.WriteEndArray();
                }

                // The JSON writer is disposed before this point, so all buffered output has
                // reached the StringWriter.
                return writer.ToString();
            }
        }

        public static List<DetailItem> DeserializeItems(string jsonText)
        {
            // Returns null, not an empty list, for null or empty text.
            if (string.IsNullOrEmpty(jsonText))
                return null;

            // These hold the resolved types from the latest "$type" and "$descriptorType"
            // properties. They are not cleared after an item, so a later element reuses them until
            // new values are read.
            Type lastTypeName = null;
            Type lastItemTypeName = null;

            var items = new List<DetailItem>();
            using (var sr = new StringReader(jsonText))
            using (var jsonRdr = new JsonTextReader(sr))
            {
                bool isFinishArray = false;
                string reading = null;
                // The loop ends at the first EndArray token it reads itself. Tokens consumed
                // inside ReadJson calls never reach this check.
                while (!isFinishArray && jsonRdr.Read())
                {
                    if (jsonRdr.TokenType == JsonToken.PropertyName)
                    {
                        reading = jsonRdr.Value.ToString();
                        continue;
                    }

                    if (jsonRdr.TokenType == JsonToken.EndArray)
                    {
                        isFinishArray = true;
                        continue;
                    }

                    if (reading == "$type")
                    {
                        // Type.GetType returns null for a name it cannot resolve, and the null
                        // then blocks item creation below.
                        lastTypeName = Type.GetType(Convert.ToString(jsonRdr.Value));
                        continue;
                    }

                    if (reading == "$descriptorType")
                    {
                        lastItemTypeName = Type.GetType(Convert.ToString(jsonRdr.Value));
                        continue;
                    }

                    if (reading == "$descriptor")
                    {
                        if (lastTypeName != null && lastItemTypeName != null)
                        {
                            // A known item type gets its matching descriptor. Otherwise the
                            // "$descriptorType" is created if it derives from
                            // DetailItemDescriptor.
                            var descriptor = CreateItemDescriptorInstance(lastTypeName) ??
                                             (IsTypeOf(lastItemTypeName, typeof(DetailItemDescriptor))
                                                 ? Reflect.CreateInstance(lastItemTypeName) as DetailItemDescriptor
                                                 : null);
                            // The descriptor reads its own part of the JSON from the shared
                            // reader, before the item reads the rest.
                            descriptor?.ReadJson(jsonRdr);

                            // The descriptor is passed to the item's constructor. Types that are
                            // not DetailItem give no item, and the element is skipped.
                            var item = IsTypeOf(lastTypeName, typeof(DetailItem))
                                ? Reflect.CreateInstance(lastTypeName, descriptor) as DetailItem
                                : null;
                            if (item != null)
                            {
                                // legge i dati dell'elemento
                                item.ReadJson(jsonRdr);
                                items.Add(item);
                            }

                            // Clearing the property name keeps the tokens that follow from being
                            // taken as another descriptor.
                            reading = null;
                        }
                        continue;
                    }
                }
            }

            return items;
        }

        private static bool IsTypeOf(Type type, Type baseType)
        {
            // Returns false for a null type, such as an unresolved type name.
            return type != null && baseType.IsAssignableFrom(type);
        }

        private static DetailItemDescriptor CreateItemDescriptorInstance(Type itemType)
        {
            // Matching is by exact type. DetailLabelItem uses the base descriptor, and any other
            // type returns null so the caller falls back to "$descriptorType".
            if (itemType == typeof(DetailLabelItem))
                return new DetailItemDescriptor();
            if (itemType == typeof(DetailTextItem))
                return new DetailTextItemDescriptor();
            if (itemType == typeof(DetailNumericItem))
                return new DetailNumericItemDescriptor();
            if (itemType == typeof(DetailComboBoxItem))
                return new DetailComboBoxItemDescriptor();
            if (itemType == typeof(DetailUpDownItem))
                return new DetailUpDownItemDescriptor();
            if (itemType == typeof(DetailDateTimeItem))
                return new DetailDateTimeItemDescriptor();
            if (itemType == typeof(DetailPeriodItem))
                return new DetailPeriodItemDescriptor();
            if (itemType == typeof(DetailCheckBoxItem))
                return new DetailCheckBoxItemDescriptor();
            if (itemType == typeof(DetailButtonItem))
                return new DetailButtonItemDescriptor();
            if (itemType == typeof(DetailLinkItem))
                return new DetailLinkItemDescriptor();
            if (itemType == typeof(DetailMapItem))
                return new DetailMapItemDescriptor();
            if (itemType == typeof(DetailSeparatorItem))
                return new DetailSeparatorItemDescriptor();
            return null;
        }

        #endregion
    }
}
