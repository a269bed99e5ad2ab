/*
 * Wraps a TestTable business object as a bindable row: Name, MainValue and Number read and write
 * through to the object, while Verified, VisitValue and Info are held by the row itself. Each
 * setter raises a property change only when the value actually differs. The formatted properties
 * derive display text from those values and raise no notifications of their own.
 */
using System;
using Fenrovo.CompactFramework.ComponentModel;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.Taltedex.Business.Common;
using Fenrovo.Taltedex.Business.Model;
using Fenrovo.Taltedex.Business.Model.Targets;
using Fenrovo.Taltedex.Business.Services;

namespace Fenrovo.Taltedex.Presenters.Synchronization
{
    public class TestTableRowItem : RowItem<TestTableRowItem, TestTable>
    {
        private bool _verified;
        private decimal? _visitValue;
        private string _info;

        public TestTableRowItem()
        {
            // VisitValue starts at zero rather than null, so VisitValueFormated formats 0 until
            // the value is set to null.
            _visitValue = default(decimal);
        }

        /// <summary>
        /// The tuple supplies Verified, VisitValue and Info in that order; a null tuple keeps
        /// false, zero and null, while a tuple whose second item is null clears the zero.
        /// </summary>
        public TestTableRowItem(TestTable testTable, Tuple<bool, decimal?, string> info) : base(testTable)
        {
            _visitValue = default(decimal);
            // The row takes its State from the test table at construction.
            State = testTable.State;
            if (info != null)
            {
                _verified = info.Item1;
                _visitValue = info.Item2;
                _info = info.Item3;
            }
        }

        public string Name
        {
            get { return BusinessObject.Name; }
            set
            {
                if (BusinessObject.Name != value)
                {
                    BusinessObject.Name = value;
                    OnPropertyChanged(nameof(Name));
                }
            }
        }

        public decimal MainValue
        {
            get { return BusinessObject.MainValue; }
            set
            {
                if (BusinessObject.MainValue != value)
                {
                    BusinessObject.MainValue = value;
                    OnPropertyChanged(nameof(MainValue));
                }
            }
        }

        public int Number
        {
            get { return BusinessObject.Number; }
            set
            {
                if (BusinessObject.Number != value)
                {
                    BusinessObject.Number = value;
                    OnPropertyChanged(nameof(Number));
                }
            }
        }

        public bool Verified
        {
            get { return _verified; }
            set
            {
                if (_verified != value)
                {
                    _verified = value;
                    OnPropertyChanged(nameof(Verified));
                }
            }
        }

        public decimal? VisitValue
        {
            get { return _visitValue; }
            set
            {
                if (_visitValue != value)
                {
                    _visitValue = value;
                    OnPropertyChanged(nameof(VisitValue));
                }
            }
        }

        public string Info
        {
            get { return _info; }
            set
            {
                if (_info != value)
                {
                    _info = value;
                    OnPropertyChanged(nameof(Info));
                }
            }
        }

        /// <summary>
        /// Formats with two decimals through Utilities.FormatDecimalValue; a null VisitValue gives
        /// an empty string.
        /// </summary>
        public string MainValueFormated => Utilities.FormatDecimalValue(MainValue, 2);
        public string VisitValueFormated => VisitValue.HasValue ? Utilities.FormatDecimalValue(VisitValue.Value, 2) : string.Empty;
        public string NumberFormated => Number.ToString();

        /// <summary>
        /// An ID equal to int.MinValue is shown as the literal text "Id", and any other ID is shown
        /// as its number.
        /// </summary>
        public string IDFormatText => (BusinessObject.ID != int.MinValue) ? BusinessObject.ID.ToString() :
                                   "Id";
    }
}
