using System.Data;
using System.Linq;
using Fenrovo.CompactFramework;
using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.Taltedex.Business.Data;

namespace Fenrovo.Taltedex.Business.Model.Sales
{
    /// <summary>
    /// Descrive un commento di un rilevamento. Implementa <see cref="TaltedexBusinessObject{T}"/> e <see cref="IDatabaseObject"/>.
    /// </summary>
    public class SaleDetailComment : TaltedexBusinessObject<SaleDetailComment>, IDatabaseObject
    {
        #region Costanti

        /// <summary>
        /// Identifica la proprietà SaleDetailID.
        /// </summary>
        public const string SaleDetailIDProperty = "SaleDetailID";
        /// <summary>
        /// Identifica la proprietà Comment.
        /// </summary>
        public const string CommentProperty = "Comment";

        #endregion

        #region Campi privati

        private int _saleDetailID;
        private string _comment;

        #endregion

        #region Costruzione

        /// <summary>
		/// Inizializza una nuova istanza della classe SaleDetailComment.
        /// </summary>
        protected SaleDetailComment()
        {
        }

        /// <summary>
		/// Inizializza una nuova istanza della classe SaleDetailComment.
        /// </summary>
        /// <param name="instance">Istanza da clonare.</param>
        protected SaleDetailComment(SaleDetailComment instance)
            : base(instance)
        {
            _saleDetailID = instance._saleDetailID;
            _comment = instance._comment;
        }

        #endregion

        #region Proprietà pubbliche

        /// <inheritdoc />
        public override int ID
        {
            // The ID is the sale detail ID, so a detail can have at most one comment.
            get { return SaleDetailID; }
            set { SaleDetailID = value; }
        }

        /// <summary>
		/// Ottiene o imposta il rilevamento al quale appartiene il commento. Per motivi di sicurezza l'impostazione di questa proprietà è consentita 
		/// solo all'interno della libreria, in modo da evitare la creazione di commenti senza riferimenti nel database.
        /// </summary>
        public int SaleDetailID
        {
            get { return _saleDetailID; }
            internal set
            {
                if (_saleDetailID != value && OnPropertyChanging(SaleDetailIDProperty, ref value))
                {
                    _saleDetailID = value;
                    OnPropertyChanged(SaleDetailIDProperty);
                }
            }
        }

        /// <summary>
		/// Ottiene o imposta il testo del commento.
        /// </summary>
        public string Comment
        {
            get { return _comment; }
            set
            {
                // Unlike the other setters, a comment change skips OnPropertyChanging, so it
                // cannot be vetoed or altered before it is stored.
                if (_comment != value)
                {
                    _comment = value;
                    OnPropertyChanged(CommentProperty);
                }
            }
        }

        #endregion

        #region Metodi protetti

        /// <inheritdoc/>
        protected override SaleDetailComment CreateClone()
        {
            return new SaleDetailComment(this);
        }

        #endregion

        #region Sovrascritture di pubbliche

        /// <inheritdoc/>
        public override string ToString()
        {
            // This returns null when no comment text was set.
            return Comment;
        }

        #endregion

        #region Metodi statici

		/// <summary>
		/// Genera una nuova istanza di SaleDetailComment a partire da una descrizione.
		/// </summary>
		/// <param name="comment">Descrizione.</param>
		/// <returns>Riferimento ad una nuova istanza di SaleDetailComment.</returns>
        public static SaleDetailComment GenerateFrom(string comment)
        {
            // An empty or null text is rejected, so a generated comment always has text.
            Guard.ArgumentNullOrEmpty(comment, "comment");
            return new SaleDetailComment
            {
                OriginalState = ObjectState.New,
                Dirty = true,
                Comment = comment
            };
        }

        /// <summary>
		/// Restituisce l'istanza di SaleDetailComment relativa al rilevamento specificato.
		/// </summary>
		/// <param name="saleDetailID">ID del rilevamento a cui appartengono i commenti.</param>
		/// <returns>Istanza della classe SaleDetailComment se il dettaglio esiste, null altrimenti.</returns>
        public static SaleDetailComment GetBySaleDetailID(int saleDetailID)
        {
            // Only the first row is returned, and null when the detail has no comment.
            return GetByFilter(PropertyEquals(SaleDetailIDProperty, saleDetailID),
                () => new SaleDetailComment(),
                GetSelectQuery)
                .FirstOrDefault();
        }

        /// <summary>
        /// Salva l'istanza specificata della classe SaleDetailComment.
        /// </summary>
        /// <param name="instance">Istanza da salvare.</param>
        /// <returns>Istanza salvata.</returns>
        public static SaleDetailComment Save(SaleDetailComment instance)
        {
            // The state is read before saving so that a deleted comment returns null after the
            // save.
            ObjectState state = instance.State;
            if (state == ObjectState.Unchanged)
                return instance;
            // SaleDetailID alone is the key, matching the WHERE clauses of the update and delete
            // queries.
            DataContext.Database.SaveBusinessObject(instance, null, SaleDetailIDProperty);
            if (state == ObjectState.Deleted)
                return null;
            return instance;
        }

        private static string GetSelectQuery()
        {
            return "SELECT [_Dirty], [SaleDetailID], [Comment] FROM [_SaleDetailComments]";
        }

        private static string GetUpdateQuery()
        {
            return "UPDATE [_SaleDetailComments] SET [_Dirty] = @Dirty, [Comment] = @Comment WHERE [SaleDetailID] = @SaleDetailID";
        }

        private static string GetInsertQuery()
        {
            return "INSERT INTO [_SaleDetailComments] ([_Dirty], [SaleDetailID], [Comment]) VALUES (@Dirty, @SaleDetailID, @Comment)";
        }

        private static string GetDeleteQuery()
        {
            return "DELETE FROM [_SaleDetailComments] WHERE [SaleDetailID] = @SaleDetailID";
        }

        #endregion

        #region Sovrascritture protected

        /// <inheritdoc/>
        protected override void Initialize(IDataRecord record)
        {
            // Column order must match GetSelectQuery: dirty, detail ID, comment.
            _dirty = record.GetBoolean(0);
            _saleDetailID = record.GetInt32(1);
            _comment = record.GetString(2);
        }

        #endregion

        #region IDatabaseObject Members

        string IDatabaseObject.GetDeleteQuery()
        {
            return GetDeleteQuery();
        }

        string IDatabaseObject.GetInsertQuery()
        {
            return GetInsertQuery();
        }

        string IDatabaseObject.GetSelectQuery()
        {
            return GetSelectQuery();
        }

        string IDatabaseObject.GetUpdateQuery()
        {
            return GetUpdateQuery();
        }
        string[] IDatabaseObject.GetUpdateableProperties()
        {
            return new[]
			{
				DirtyProperty,
				SaleDetailIDProperty,
				CommentProperty
			};
        }

        object IDatabaseObject.GetParameterValue(string propertyName)
        {
            switch (propertyName)
            {
                case DirtyProperty:
                    return Dirty;
                case SaleDetailIDProperty:
                    return SaleDetailID;
                case CommentProperty:
                    return Comment;
                default:
                    return base.GetPropertyValue(propertyName);
            }
        }
        #endregion
    }
}
