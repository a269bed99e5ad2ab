using System;
using System.Collections.Generic;
using System.Linq;
using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.CompactFramework.ComponentModel;
using Fenrovo.Taltedex.Business.Model.Prices;
using Fenrovo.Taltedex.Business.Model.Products;

namespace Fenrovo.Taltedex.Business.Model.Documents
{
    /// <summary>
    /// The printable document header made from an order or sale draft (UHeader) for one
    /// management unit and payment term, with its lines (SDetail). Process turns it into the
    /// documents that are saved as orders or sales: it marks out the highlighted discounts, adds
    /// the discount-product lines that show them, settles every line's price, sorts the lines and
    /// splits them into documents of at most the allowed number of lines.
    /// </summary>
    public class SHeader : TaltedexBusinessObject<SHeader>
    {
        #region Fields

        private int _uHeaderID;
        private byte _saleTypeID;
        private int? _visitID;
        private int _customerID;
        private string _deliveryAddress;
        private int _employeeID;
        private int _bankID;
        private DateTime _date;
        private DateTime? _deliveryDate;
        private int _depotID;
        private int? _managementUnitID;
        private int? _distributorDepotID;
        private int? _operatorID;
        private int _paymentModeID;
        private int _paymentTypeID;
        private int _paymentTerm;
        private DateTime _dueDate;
        private string _comment;
        private bool _main;
        private OperationExceptionsMask _exceptionsMask;
        private int? _derogationID;
        private SDetailCollection _details;

        #endregion

        #region Properties

        public int UHeaderID
        {
            get { return _uHeaderID; }
        }

        public byte SaleTypeID
        {
            get { return _saleTypeID; }
        }

        public int? VisitID
        {
            get { return _visitID; }
            set { _visitID = value; }
        }

        public int CustomerID
        {
            get { return _customerID; }
        }

        public string DeliveryAddress
        {
            get { return _deliveryAddress; }
        }

        public int EmployeeID
        {
            get { return _employeeID; }
        }

        public int BankID
        {
            get { return _bankID; }
        }

        public DateTime Date
        {
            get { return _date; }
        }

        public DateTime? DeliveryDate
        {
            get { return _deliveryDate; }
        }

        public int DepotID
        {
            get { return _depotID; }
        }

        public int? ManagementUnitID
        {
            get { return _managementUnitID; }
            set { _managementUnitID = value; }
        }

        public int? DistributorDepotID
        {
            get { return _distributorDepotID; }
        }

        public int? OperatorID
        {
            get { return _operatorID; }
        }

        public int PaymentModeID
        {
            get { return _paymentModeID; }
        }

        public int PaymentTypeID
        {
            get { return _paymentTypeID; }
        }

        public int PaymentTerm
        {
            get { return _paymentTerm; }
            set { _paymentTerm = value; }
        }

        public DateTime DueDate
        {
            get { return _dueDate; }
            set { _dueDate = value; }
        }

        public string Comment
        {
            get { return _comment; }
        }

        public bool Main
        {
            get { return _main; }
        }

        public OperationExceptionsMask ExceptionsMask
        {
            get { return _exceptionsMask; }
        }

        public int? DerogationID
        {
            get { return _derogationID; }
            set { _derogationID = value; }
        }

        /// <summary>
        /// The sum of the lines' values (after Process, as printed).
        /// </summary>
        public decimal Value
        {
            get { return Details.Sum(d => d.Value); }
        }

        public decimal VATValue
        {
            get { return Details.Sum(d => d.VATValue); }
        }

        /// <summary>
        /// In kg, as the draft's UHeader.Weight and the documents' Weight: the lines weigh in grams.
        /// </summary>
        public decimal Weight
        {
            get { return Details.Sum(d => d.Weight) / 1000; }
        }

        public SDetailCollection Details
        {
            get { return _details ?? (_details = new SDetailCollection(this)); }
        }

        #endregion

        #region Constructors

        protected SHeader()
        {
        }

        protected SHeader(SHeader instance)
            : base(instance)
        {
            CopyHeaderFrom(instance);
            _details = new SDetailCollection(this);
            foreach (SDetail detail in instance.Details)
            {
                _details.Add(detail.GenerateFromCurrent());
            }
        }

        private void CopyHeaderFrom(SHeader instance)
        {
            _uHeaderID = instance._uHeaderID;
            _saleTypeID = instance._saleTypeID;
            _visitID = instance._visitID;
            _customerID = instance._customerID;
            _deliveryAddress = instance._deliveryAddress;
            _employeeID = instance._employeeID;
            _bankID = instance._bankID;
            _date = instance._date;
            _deliveryDate = instance._deliveryDate;
            _depotID = instance._depotID;
            _managementUnitID = instance._managementUnitID;
            _distributorDepotID = instance._distributorDepotID;
            _operatorID = instance._operatorID;
            _paymentModeID = instance._paymentModeID;
            _paymentTypeID = instance._paymentTypeID;
            _paymentTerm = instance._paymentTerm;
            _dueDate = instance._dueDate;
            _comment = instance._comment;
            _main = instance._main;
            _exceptionsMask = instance._exceptionsMask;
            _derogationID = instance._derogationID;
        }

        protected override SHeader CreateClone()
        {
            return new SHeader(this);
        }

        #endregion

        #region Generation

        /// <summary>
        /// A header with the draft's fields and no lines; state says whether the documents made
        /// from it replace earlier ones (Modified) or are new.
        /// </summary>
        public static SHeader GenerateFrom(UHeader header, ObjectState state)
        {
            var instance = new SHeader
            {
                OriginalState = state,
                Dirty = true,
                _uHeaderID = header.ID,
                _saleTypeID = header.SaleTypeID,
                _visitID = header.VisitID,
                _customerID = header.CustomerID,
                _deliveryAddress = header.DeliveryAddress,
                _employeeID = header.EmployeeID,
                _bankID = header.BankID,
                _date = header.Date,
                _deliveryDate = header.DeliveryDate,
                _depotID = header.DepotID,
                _distributorDepotID = header.DistributorDepotID,
                _operatorID = header.OperatorID,
                _paymentModeID = header.PaymentModeID,
                _paymentTypeID = header.PaymentTypeID,
                _paymentTerm = header.PaymentTerm,
                _dueDate = header.Date.AddDays(header.PaymentTerm),
                _comment = header.Comment,
                _main = header.Main,
                _exceptionsMask = header.ExceptionsMask,
                _derogationID = header.DerogationID
            };

            return instance;
        }

        /// <summary>
        /// A header with the same fields and state, and no lines.
        /// </summary>
        private SHeader CreateEmptyCopy()
        {
            var instance = new SHeader
            {
                OriginalState = State,
                Dirty = true
            };
            instance.CopyHeaderFrom(this);
            return instance;
        }

        #endregion

        #region Groups and promotions

        /// <summary>
        /// The group numbers in use, ascending; group 0 (no group) only when includeNoGroup is set.
        /// </summary>
        public IList<byte> GetGroupNumbers(bool includeNoGroup)
        {
            return Details
                .Select(d => d.GroupNo)
                .Where(groupNo => includeNoGroup || groupNo > 0)
                .Distinct()
                .OrderBy(groupNo => groupNo)
                .ToList();
        }

        /// <summary>
        /// The lines of one group in their document order.
        /// </summary>
        public IList<SDetail> GetGroupDetails(byte groupNo)
        {
            return Details.Where(d => d.GroupNo == groupNo).ToList();
        }

        /// <summary>
        /// For each promotion given as a bonus on these lines, the highest counter applied. A
        /// bonus split between a paid line and its free line is counted once.
        /// </summary>
        public IDictionary<int, int> GetAppliedPromotionsCount()
        {
            var counterMap = new Dictionary<int, int>();
            foreach (SDetail detail in Details)
            {
                UDetailPromotionBonusLink link = detail.GetPromotionBonusLink();
                if (link == null)
                {
                    continue;
                }

                int counter;
                if (!counterMap.TryGetValue(link.PromotionID, out counter) || link.Counter > counter)
                {
                    counterMap[link.PromotionID] = link.Counter;
                }
            }

            return counterMap;
        }

        #endregion

        #region Processing

        /// <summary>
        /// Settles the lines and splits them into the documents to save.
        /// markOutEntities are the highlighted discounts and promotions of this header (null when
        /// highlighting is off): the ones whose discount product is among discountProducts are
        /// grouped (their lines get a group number and one discount-product line per group and VAT
        /// rate carries the grouped discount), the others are revealed (one discount-product line
        /// per product and VAT rate, outside any group). With highlighting on, the remaining
        /// discounts are folded into the printed prices; with it off, each line shows its discount
        /// percent. The lines are then ordered by sortItemsMode and cut into documents of at most
        /// maxDetailsCount lines (no limit when 0 or less), first by splitItemsType when it is not
        /// Default (one document per product filter and price); a group, and a line with its free
        /// goods line, always stay in one document.
        /// </summary>
        public IList<SHeader> Process(SplitItemsType splitItemsType, int maxDetailsCount, SortItemsMode sortItemsMode,
            IList<IMarkOutInfoBO> markOutEntities, IList<ProductInfo> discountProducts)
        {
            bool highlight = markOutEntities != null;
            List<SDetail> productDetails = Details.Where(d => !d.IsGeneratedFromDiscountProduct).ToList();

            if (highlight && markOutEntities.Count > 0)
            {
                var groupedProductIDs = new HashSet<int>((discountProducts ?? new List<ProductInfo>()).Select(p => p.ID));
                List<IMarkOutInfoBO> grouped = markOutEntities.Where(e => e.DiscountProductID.HasValue && groupedProductIDs.Contains(e.DiscountProductID.Value)).ToList();
                List<IMarkOutInfoBO> revealed = markOutEntities.Where(e => e.DiscountProductID.HasValue && !groupedProductIDs.Contains(e.DiscountProductID.Value)).ToList();

                foreach (SDetail detail in productDetails)
                {
                    detail.PerformMarkOut(grouped, DiscountMarkOutMode.Grouped);
                    detail.PerformMarkOut(revealed, DiscountMarkOutMode.Revealed);
                }

                AddGroupedDiscountLines(productDetails, grouped, discountProducts);
                AddRevealedDiscountLines(productDetails, revealed);
            }

            bool hasDiscountProducts = Details.Any(d => d.IsGeneratedFromDiscountProduct);
            foreach (SDetail detail in productDetails)
            {
                detail.FixDiscounLinkValues(hasDiscountProducts);
            }

            if (highlight)
            {
                SDetail.IncludeDiscountsInPrice(productDetails);
            }
            else
            {
                foreach (SDetail detail in productDetails)
                {
                    detail.UpdateDiscount();
                }
            }

            return Split(splitItemsType, highlight ? SplitItemsPrice.Discounted : SplitItemsPrice.Default, maxDetailsCount, sortItemsMode);
        }

        /// <summary>
        /// One group per grouped discount product and VAT rate: its lines (with their free goods
        /// lines) get the group number, and a discount-product line with the group's discount
        /// closes it.
        /// </summary>
        private void AddGroupedDiscountLines(IList<SDetail> productDetails, IList<IMarkOutInfoBO> grouped, IList<ProductInfo> discountProducts)
        {
            if (grouped.Count == 0 || discountProducts == null)
            {
                return;
            }

            byte groupNo = 0;
            foreach (ProductInfo discountProduct in discountProducts)
            {
                List<IMarkOutInfoBO> entities = grouped.Where(e => e.DiscountProductID == discountProduct.ID).ToList();
                if (entities.Count == 0)
                {
                    continue;
                }

                var affected = productDetails
                    .Where(d => !d.IsGeneratedFromRebate && d.GroupNo == 0 && d.IsAnyMarkOutEntityApplied(entities))
                    .GroupBy(d => d.VAT);
                foreach (var vatGroup in affected)
                {
                    groupNo++;
                    var groupDetails = new List<SDetail>();
                    foreach (SDetail detail in vatGroup)
                    {
                        detail.GroupNo = groupNo;
                        groupDetails.Add(detail);
                        foreach (SDetail rebate in productDetails.Where(d => d.IsGeneratedFromRebate && ReferenceEquals(d.ParentSDetail, detail)))
                        {
                            rebate.GroupNo = groupNo;
                            groupDetails.Add(rebate);
                        }
                    }

                    SDetail discountLine = SDetail.GenerateFrom(discountProduct, vatGroup.Key);
                    discountLine.GroupNo = groupNo;
                    Details.Add(discountLine);
                    groupDetails.Add(discountLine);
                    SDetail.ComputeGroup(groupDetails);
                }
            }
        }

        /// <summary>
        /// One discount-product line per revealed discount product and VAT rate, carrying the
        /// revealed discount of the lines it applies to.
        /// </summary>
        private void AddRevealedDiscountLines(IList<SDetail> productDetails, IList<IMarkOutInfoBO> revealed)
        {
            foreach (var productEntities in revealed.GroupBy(e => e.DiscountProductID.Value))
            {
                List<IMarkOutInfoBO> entities = productEntities.ToList();
                ProductInfo discountProduct = entities.Select(e => e.DiscountProduct).FirstOrDefault(p => p != null);
                if (discountProduct == null)
                {
                    continue;
                }

                var eligible = productDetails
                    .Where(d => !d.IsGeneratedFromRebate && d.IsAnyMarkOutEntityApplied(entities))
                    .GroupBy(d => d.VAT);
                foreach (var vatGroup in eligible)
                {
                    SDetail revealedLine = SDetail.GenerateFrom(discountProduct, vatGroup.Key);
                    revealedLine.SetRevealed();
                    Details.Add(revealedLine);
                    SDetail.ComputeRevealedDetail(revealedLine, vatGroup.ToList());
                }
            }
        }

        /// <summary>
        /// Orders the lines and cuts them into documents. The lines are first gathered in blocks
        /// that must not be separated: a whole group, or a line with its free goods line; a
        /// revealed discount line is a block of its own.
        /// </summary>
        private IList<SHeader> Split(SplitItemsType splitItemsType, SplitItemsPrice splitItemsPrice, int maxDetailsCount, SortItemsMode sortItemsMode)
        {
            List<SDetail> ordered = Details.ToList();
            ordered.Sort(new SDetail.SortItemsComparer(sortItemsMode));

            var blocks = new List<List<SDetail>>();
            foreach (var group in ordered.Where(d => d.GroupNo > 0).GroupBy(d => d.GroupNo))
            {
                blocks.Add(group.ToList());
            }

            foreach (SDetail detail in ordered.Where(d => d.GroupNo == 0 && !d.IsGeneratedFromRebate))
            {
                var block = new List<SDetail> { detail };
                block.AddRange(ordered.Where(d => d.GroupNo == 0 && d.IsGeneratedFromRebate && ReferenceEquals(d.ParentSDetail, detail)));
                blocks.Add(block);
            }

            // Blocks sort by their first line, so grouped lines stay first and discount lines of a
            // group last, as SortItemsComparer orders them.
            var sortComparer = new SDetail.SortItemsComparer(sortItemsMode);
            blocks.Sort((x, y) => sortComparer.Compare(x[0], y[0]));

            var partitions = new List<List<List<SDetail>>>();
            if (splitItemsType == SplitItemsType.Default)
            {
                partitions.Add(blocks);
            }
            else
            {
                var splitComparer = new SDetail.SplitItemsComparer(splitItemsType, splitItemsPrice);
                var equalityComparer = new SDetail.SplitItemsEqualityComparer(splitItemsType, splitItemsPrice);
                foreach (var partition in blocks.GroupBy(b => b[0], equalityComparer).OrderBy(g => g.Key, splitComparer))
                {
                    partitions.Add(partition.ToList());
                }
            }

            var result = new List<SHeader>();
            foreach (var partition in partitions)
            {
                SHeader current = null;
                foreach (List<SDetail> block in partition)
                {
                    if (current == null || (maxDetailsCount > 0 && current.Details.Count > 0 && current.Details.Count + block.Count > maxDetailsCount))
                    {
                        current = CreateEmptyCopy();
                        result.Add(current);
                    }

                    foreach (SDetail detail in block)
                    {
                        current.Details.Add(detail);
                    }
                }
            }

            if (result.Count == 0)
            {
                result.Add(CreateEmptyCopy());
            }

            return result;
        }

        #endregion
    }
}
