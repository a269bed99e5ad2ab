/*
 * Holds one discount definition loaded from the _Discounts table and answers questions about it.
 * Initialize fills the fields straight from a record laid out as in GetSelectQuery, so loading
 * skips the setters' change notifications and comment validation. The discount's rules are bit
 * flags in PropertiesMask, read by the Is* properties and turned into a readable summary by
 * GetPropertiesText. Details, DiscountProduct and CustomerExpression are looked up by ID when
 * read. The first two keep their result in a field, and LoadLazyProperties reads them ahead of
 * time. GetByID can return a placeholder marked IsUnknown when no row exists.
 */
namespace Fenrovo.Taltedex.Business.Model.Prices
{
   using System;
   using System.Collections.Generic;
   using System.Data;
   using System.Linq;

   using Fenrovo.CompactFramework.BusinessObjects;
   using Fenrovo.CompactFramework.ComponentModel;
   using Fenrovo.Taltedex.Business.Common;
   using Fenrovo.Taltedex.Business.Model.Expressions;
   using Fenrovo.Taltedex.Business.Model.Products;
   using Fenrovo.Taltedex.Business.Properties;

   public class DiscountInfo : NamedBusinessObject<DiscountInfo>, IDisposable, IMarkOutInfoBO
   {
      public const string EndDateProperty = "EndDate";
      public const string PropertiesMaskProperty = "PropertiesMask";
      public const string PaymentTermProperty = "PaymentTerm";
      public const string CommentProperty = "Comment";
      public const string CustomerExpressionIDProperty = "CustomerExpressionID";
      public const string ProductIDProperty = "ProductID";

      public const int CommentMaxLength = 256;

      /// <summary>
      /// Backing fields are written either by the protected setters, which raise change
      /// notifications, or directly by Initialize and the GetByID placeholder, which do not.
      /// </summary>
      private DateTime _endDate;
      private DiscountProperties _propertiesMask;
      private int? _paymentTerm;
      private string _comment;
      private int _customerExpressionID;
      private int? _productID;
      /// <summary>
      /// Cache for DiscountProduct, cleared by the DiscountProductID setter whenever the ID
      /// changes.
      /// </summary>
      private ProductInfo _discountProduct;
      /// <summary>
      /// Built on first read of Details and kept for the object's lifetime.
      /// </summary>
      private DiscountDetailCollection _details;
      /// <summary>
      /// True only on the placeholder that GetByID(id, true) creates for a missing row.
      /// </summary>
      private bool _isUnknown;

      protected DiscountInfo()
      {
      }

      #region Implementation of IMarkOutInfoBO

      public DateTime EndDate
      {
         get
         {
            return _endDate;
         }
         protected set
         {
            if ( _endDate != value )
            {
               _endDate = value;
               OnPropertyChanged( EndDateProperty );
            }
         }
      }

      public DiscountProperties PropertiesMask
      {
         get
         {
            return _propertiesMask;
         }
         protected set
         {
            if ( _propertiesMask != value )
            {
               _propertiesMask = value;
               OnPropertyChanged( PropertiesMaskProperty );
            }
         }
      }

      /// <summary>
      /// Each flag property tests a single bit, so it stays true when other bits are also set: a
      /// mask of Global|Mandatory gives true for both IsGlobal and IsMandatory.
      /// </summary>
      public bool IsGlobal
      {
         get
         {
            return ( PropertiesMask & DiscountProperties.Global ) == DiscountProperties.Global;
         }
      }

      public bool IsOnTerm
      {
         get
         {
            return ( PropertiesMask & DiscountProperties.OnTerm ) == DiscountProperties.OnTerm;
         }
      }

      public bool IsMandatory
      {
         get
         {
            return ( PropertiesMask & DiscountProperties.Mandatory ) == DiscountProperties.Mandatory;
         }
      }

      public bool IsExclusive
      {
         get
         {
            return ( PropertiesMask & DiscountProperties.Exclusive ) == DiscountProperties.Exclusive;
         }
      }

      public bool IsModifiable
      {
         get
         {
            return ( PropertiesMask & DiscountProperties.Modifiable ) == DiscountProperties.Modifiable;
         }
      }

      public bool IsIterative
      {
         get
         {
            return ( PropertiesMask & DiscountProperties.Iterative ) == DiscountProperties.Iterative;
         }
      }

      public bool IsGrouped
      {
         get
         {
            return ( PropertiesMask & DiscountProperties.Grouped ) == DiscountProperties.Grouped;
         }
      }

      public bool IsExtended
      {
         get
         {
            return ( PropertiesMask & DiscountProperties.Extended ) == DiscountProperties.Extended;
         }
      }

      public bool IsMarkOut
      {
         get
         {
            return ( PropertiesMask & DiscountProperties.MarkOut ) == DiscountProperties.MarkOut;
         }
      }

      public bool IsSelected
      {
         get
         {
            return ( PropertiesMask & DiscountProperties.Selected ) == DiscountProperties.Selected;
         }
      }

      public bool IsRebate
      {
         get
         {
            return ( PropertiesMask & DiscountProperties.Rebate ) == DiscountProperties.Rebate;
         }
      }

      public bool NeedsDerogation
      {
         get
         {
            // HasFlag gives the same result as the explicit bitwise tests used by the properties
            // above.
            return PropertiesMask.HasFlag( DiscountProperties.NeedsDerogation );
         }
      }

      public bool AffectsPriceList
      {
         get
         {
            return PropertiesMask.HasFlag( DiscountProperties.AffectsPriceList );
         }
      }

      public int? PaymentTerm
      {
         get
         {
            return _paymentTerm;
         }
         protected set
         {
            if ( _paymentTerm != value )
            {
               _paymentTerm = value;
               OnPropertyChanged( PaymentTermProperty );
            }
         }
      }

      public string Comment
      {
         get
         {
            return _comment;
         }
         // The length check runs only when the value actually changes; a null or empty comment
         // clears any previous error, and a 257-character comment sets one.
         protected set
         {
            if ( _comment != value )
            {
               _comment = value;
               if ( !string.IsNullOrEmpty( _comment ) && _comment.Length > CommentMaxLength )
               {
                  SetPropertyError( CommentProperty, String.Format( Resources.BusinessObject_InvalidPropertyLength, GetFriendlyName( CommentProperty ), CommentMaxLength ) );
               }
               else
               {
                  SetPropertyError( CommentProperty, String.Empty );
               }

               OnPropertyChanged( CommentProperty );
            }
         }
      }

      public int CustomerExpressionID
      {
         get
         {
            return _customerExpressionID;
         }
         protected set
         {
            if ( _customerExpressionID != value )
            {
               _customerExpressionID = value;
               OnPropertyChanged( CustomerExpressionIDProperty );
            }
         }
      }

      /// <summary>
      /// Not cached: every read calls ExpressionInfo.GetByID again with the Customers expression
      /// type.
      /// </summary>
      public ExpressionInfo CustomerExpression
      {
         get
         {
            return ExpressionInfo.GetByID( CustomerExpressionID, ExpressionType.Customers );
         }
      }

      public int? DiscountProductID
      {
         get
         {
            return _productID;
         }
         // Resetting _discountProduct forces the next DiscountProduct read to fetch the product
         // for the new ID.
         protected set
         {
            if ( _productID != value )
            {
               _productID = value;
               _discountProduct = null;
               OnPropertyChanged( ProductIDProperty );
            }
         }
      }

      /// <summary>
      /// Returns null when there is no product ID; if the lookup itself returns null the field
      /// stays null and the lookup is repeated on the next read.
      /// </summary>
      public ProductInfo DiscountProduct
      {
         get
         {
            if ( _discountProduct == null )
            {
               if ( DiscountProductID.HasValue )
               {
                  _discountProduct = ProductInfo.GetByID( DiscountProductID.Value );
               }
            }

            return _discountProduct;
         }
      }

      /// <summary>
      /// The collection is tied to this discount's ID and filled with the details whose DiscountID
      /// matches it.
      /// </summary>
      public DiscountDetailCollection Details
      {
         get
         {
            return _details ?? ( _details = new DiscountDetailCollection( ID, DiscountDetailInfo.GetByDiscountID( ID ) ) );
         }
      }

      public bool IsUnknown
      {
         get
         {
            return _isUnknown;
         }
      }

      public bool IsPromotion
      {
         get
         {
            // Ritorna false per chiarire che non è una promozione,
            // ma è un oggetto che implementa IMarkOutInfoBO
            return false;
         }
      }

      #endregion


      /// <summary>
      /// Starts with the global or line label and appends ", label" for each set flag in a fixed
      /// order. IsExtended, IsGrouped and IsMarkOut are not shown; the mark-out part depends on
      /// DiscountProductID having a value.
      /// </summary>
      public string GetPropertiesText()
      {
         var text = new System.Text.StringBuilder();

         text.Append( IsGlobal ? Resources.DiscountInfo_Global : Resources.DiscountInfo_Line );

         if ( IsOnTerm )
         {
            text.AppendFormat( ", {0}", Resources.DiscountInfo_OnTerm );
            // The term is printed unsigned, and a null term prints 0. A term of -30 gives "(30-",
            // then the advance text, then ")". A term of 60 gives "(60)".
            text.AppendFormat( "({0}", Math.Abs( PaymentTerm.GetValueOrDefault() ) );
            if ( PaymentTerm != null )
            {
               if ( PaymentTerm.Value < 0 )
               {
                  text.AppendFormat( "-{0}", Resources.DiscountInfo_Advance );
               }
            }

            text.Append( ")" );
         }
         if ( IsRebate )
         {
            text.AppendFormat( ", {0}", Resources.DiscountInfo_Rebate );
         }
         if ( IsMandatory )
         {
            text.AppendFormat( ", {0}", Resources.DiscountInfo_Mandatory );
         }
         if ( IsExclusive )
         {
            text.AppendFormat( ", {0}", Resources.DiscountInfo_Exclusive );
         }
         if ( IsIterative )
         {
            text.AppendFormat( ", {0}", Resources.DiscountInfo_Iterative );
         }
         if ( IsSelected )
         {
            text.AppendFormat( ", {0}", Resources.DiscountInfo_Selected );
         }
         if ( IsModifiable )
         {
            text.AppendFormat( ", {0}", Resources.DiscountInfo_Modifiable );
         }
         if ( NeedsDerogation )
         {
            text.AppendFormat( ", {0}", Resources.DiscountInfo_NeedsDerogation );
         }
         if ( AffectsPriceList )
         {
            text.AppendFormat( ", {0}", Resources.DiscountInfo_AffectsPriceList );
         }
         if ( DiscountProductID.HasValue )
         {
            text.AppendFormat( ", {0}", String.Format( Resources.DiscountInfo_MarkOut, DiscountProduct.Name ) );
         }

         return text.ToString();
      }


      /// <summary>
      /// Any on an empty Details collection gives false, so a discount with no details is eligible
      /// for nothing.
      /// </summary>
      public bool IsEligibleFor( UProduct product )
      {
         return Details.Any( discountDetail => discountDetail.IsEligibleFor( product ) );
      }

      public bool IsEligibleForProduct(int productID)
      {
         return Details.Any(discountDetail => discountDetail.IsEligibleFor(productID));
      }

      /// <summary>
      /// Throws on a null detail. It returns false when the detail belongs to another discount, and
      /// otherwise checks the rebate rules.
      /// </summary>
      public bool IsWellDefined(DiscountDetailInfo detail)
      {
         if (detail == null)
         {
            throw new ArgumentNullException("detail");
         }

         // deve riferirsi allo stesso oggetto DiscountInfo
         if (detail.DiscountID != ID)
         {
            return false;
         }

         // deve validamente definire lo sconto a seconda che si tratti di uno sconto o un abbuono
         // in caso di abbuono:
         // 1) non può essere a livello di globale
         // 2) deve avere un bonus di tipo quantità
         return !IsRebate || !IsGlobal && detail.BonusType == DiscountBonusType.Quantity;
      }

      /// <summary>
      /// Reads the lazily loaded properties so that their lookups happen now instead of on first
      /// use later; the local variables are discarded.
      /// </summary>
      internal void LoadLazyProperties()
      {
         if ( DiscountProductID.HasValue )
         {
            // trigger effect
            var triggerLazyProperty = DiscountProduct;
         }

         foreach ( DiscountDetailInfo discountDetail in Details )
         {
            // trigger its effect
            var triggerLazyProperty = discountDetail.ProductExpression;
            _ = discountDetail.ProductIDs;
         }
      }


      /// <summary>
      /// For example "ID=5; Name=Summer; Properties=Global, Mandatory", with the mask printed
      /// through the enum's ToString.
      /// </summary>
      public override string ToString()
      {
         return string.Format( "ID={0}; Name={1}; Properties={2}", ID, Name, PropertiesMask );
      }


      /// <summary>
      /// Passes false, so a missing discount comes back as null rather than as a placeholder.
      /// </summary>
      public static DiscountInfo GetByID( int id )
      {
         return GetByID( id, false );
      }

      public static DiscountInfo GetByID( int id, bool unknownWhenMissing )
      {
         var discountInfo = GetByID( id, () => new DiscountInfo(), GetSelectQuery, true );

         // The placeholder has an ID and a formatted "unknown" name but default values for
         // everything else, including an empty PropertiesMask and CustomerExpressionID 0.
         if ( discountInfo == null && unknownWhenMissing )
         {
            discountInfo = new DiscountInfo()
            {
               _id = id,
               _name = String.Format( Resources.BusinessObject_Unknown, id ),
               _isUnknown = true
            };


            // Registers the placeholder through AddToCache, so it is stored like a loaded
            // discount.
            AddToCache( discountInfo );
         }

         return discountInfo;
      }

      public static List<DiscountInfo> GetList( IFilterSpecification<DiscountInfo> filterSpecification )
      {
         return GetList( filterSpecification, () => new DiscountInfo(), GetSelectQuery );
      }


      /// <summary>
      /// The record must have its columns in the order produced by GetSelectQuery, because
      /// Initialize reads by position.
      /// </summary>
      internal static DiscountInfo CreateFromRecord( IDataRecord record )
      {
         var discountInfo = new DiscountInfo();
         discountInfo.Initialize( record );

         return discountInfo;
      }


      /// <summary>
      /// Ordinals match GetSelectQuery's column list: 0 _Dirty through 8 ProductID. Only
      /// PaymentTerm, Comment and ProductID are checked for DBNull; the other columns are read as
      /// non-null.
      /// </summary>
      protected override void Initialize( IDataRecord record )
      {
         _dirty = record.GetBoolean( 0 );
         _id = record.GetInt32( 1 );
         _name = record.GetString( 2 );
         _endDate = record.GetDateTime( 3 );
         // PropertiesMask is read as a 16-bit integer and cast to the flags enum.
         _propertiesMask = (DiscountProperties)record.GetInt16( 4 );
         _paymentTerm = record.IsDBNull( 5 ) ? null : (int?)record.GetInt32( 5 );
         _comment = record.IsDBNull( 6 ) ? null : record.GetString( 6 );
         _customerExpressionID = record.GetInt32( 7 );
         _productID = record.IsDBNull( 8 ) ? null : (int?)record.GetInt32( 8 );
      }

      internal static string GetSelectQuery()
      {
         const string selectQuery = "SELECT [_Dirty], "
                                            + "[ID], "
                                            + "[Name], "
                                            + "[EndDate], "
                                            + "[PropertiesMask], "
                                            + "[PaymentTerm], "
                                            + "[Comment], "
                                            + "[CustomerExpressionID], "
                                            + "[ProductID] "
                                     + "FROM [_Discounts]";

         return selectQuery;
      }
   }
}
