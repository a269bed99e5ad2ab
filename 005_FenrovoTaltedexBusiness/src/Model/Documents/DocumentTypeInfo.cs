using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Text;
using Fenrovo.Taltedex.Business.Properties;

namespace Fenrovo.Taltedex.Business.Model.Documents
{
    /// <summary>
    /// Read-only document type loaded from the _DocumentTypes table. Two instances are equal when
    /// their IDs match.
    /// </summary>
    public class DocumentTypeInfo : NamedBusinessObject<DocumentTypeInfo>, IEquatable<DocumentTypeInfo>
    {
        /// <summary>
        /// Identificatore univoco della maschera delle proprietà
        /// </summary>
        public const string PropertiesMaskProperty = "PropertiesMask";


        /// <summary>
        /// Valore per indicare che le proprietà della tipologia documento non sono specificate
        /// </summary>
        public const int Unspecified = 0;


        #region Fields         
        private DocumentTypeProperties _propertiesMask;
        #endregion


        #region Constructors         
        /// <summary>
        /// Inizializza una nuova istanza della classe <see cref="DocumentTypeInfo"/>.
        /// </summary>
        protected DocumentTypeInfo()
        {
        }
        #endregion


        #region Properties         
        /// <inheritdoc/>
        public override Int32 ID
        {
            get { return base.ID; }
            // ID is read-only for callers and is set only when a record is loaded.
            set { throw new InvalidOperationException(String.Format(Resources.Exceptions_CannotSetReadonlyProperty, IDProperty)); }
        }


        /// <inheritdoc/>
        public override String Name
        {
            get { return base.Name; }
            // Name is read-only for callers and is set only when a record is loaded.
            set { throw new InvalidOperationException(String.Format(Resources.Exceptions_CannotSetReadonlyProperty, NameProperty)); }
        }


        /// <summary>
        /// Maschera delle proprietà
        /// </summary>
        public DocumentTypeProperties PropertiesMask
        {
            get { return _propertiesMask; }
            protected set
            {
                // PropertyChanged is raised only when the mask actually changes. Assigning the
                // same value is silent.
                if(_propertiesMask != value)
                {
                    _propertiesMask = value;
                    OnPropertyChanged(PropertiesMaskProperty);
                }
            }
        }


        /// <summary>
        /// Indica se la tipologia documento prevede gli estremi di serie
        /// </summary>
        public Boolean HasSeries
        {
            get { return PropertiesMask.HasFlag(DocumentTypeProperties.HasSeries); }
        }


        /// <summary>
        /// Indica se la tipologia documento è utilizzata per le ricevute
        /// </summary>
        public Boolean UsedForReceipts
        {
            get { return PropertiesMask.HasFlag(DocumentTypeProperties.UsedForReceipts); }
        }
        #endregion


        #region Methods         
        /// <summary>
        /// Restituisce il codice hash dell'oggetto
        /// </summary>
        /// <returns>Il codice hash dell'oggetto.</returns>
        public override Int32 GetHashCode()
        {
            // The hash uses only ID, matching Equals, which compares only ID.
            return Fenrovo.CompactFramework.Utils.HashHelper.GetHashCode(ID);
        }


        /// <summary>
        /// Determina se l'oggetto è uguale all'istanza corrente.
        /// </summary>
        /// <param name="obj">Oggetto da confrontare con l'istanza corrente.</param>
        /// <returns><value>true</value> se l'oggetto specificato è uguale all'istanza corrente, <value>false</value> altrimenti.</returns>
        public override Boolean Equals(Object obj)
        {
            if(obj == null)
                return false;

            if(ReferenceEquals(this, obj))
                return true;

            // An exact type match is required, so a subclass instance never equals a
            // DocumentTypeInfo. This keeps equality symmetric.
            return obj.GetType() == typeof(DocumentTypeInfo) && Equals((DocumentTypeInfo)obj);
        }


        #region Static
        /// <summary>
        /// Ottiene l'oggetto con l'ID specificato
        /// </summary>
        /// <param name="id">ID dell'oggetto</param>
        /// <returns>Oggetto con l'ID specificato, oppure <value>null</value> se non è stato trovato nessun oggetto con l'ID specificato</returns>
        public new static DocumentTypeInfo GetByID(Int32 id)
        {
            // The constructor is protected, so the base lookup receives a factory to build each
            // instance before Initialize fills it.
            return GetByID(id, () => new DocumentTypeInfo(), GetSelectQuery, true);
        }


        /// <summary>
        /// Ottiene la tipologia documento corrispondente
        /// </summary>
        /// <param name="documentType">Tipologia del documento</param>
        /// <returns>Oggetto richiesto, oppure <value>null</value></returns>
        public static DocumentTypeInfo GetByDocumentType(DocumentType documentType)
        {
            // Convert.ToInt32 yields the enum's numeric value, so each DocumentType member must
            // equal the ID of its row.
            return GetByID(Convert.ToInt32(documentType));
        }


        /// <summary>
        /// Ottiene la lista degli oggetti che soddisfano il filtro specificato
        /// </summary>
        /// <param name="filterSpecification">Specifica del filtro da applicare agli oggetti di tipo <see cref="DocumentTypeInfo"/></param>
        /// <returns>Lista degli oggetti</returns>
        public new static BindingList<DocumentTypeInfo> GetByFilter(Fenrovo.CompactFramework.ComponentModel.IFilterSpecification<DocumentTypeInfo> filterSpecification)
        {
            return GetByFilter(filterSpecification, () => new DocumentTypeInfo(), GetSelectQuery);
        }


        /// <summary>
        /// Ottiene la lista ordinata degli oggetti che soddisfano il filtro specificato
        /// </summary>
        /// <param name="filterSpecification">Specifica del filtro da applicare agli oggetti di tipo <see cref="DocumentTypeInfo"/></param>
        /// <param name="sortDescriptor">Proprietà in base alla quale ordinare</param>
        /// <returns>Lista ordinata degli oggetti</returns>
        public new static List<DocumentTypeInfo> GetList(Fenrovo.CompactFramework.ComponentModel.IFilterSpecification<DocumentTypeInfo> filterSpecification, Fenrovo.CompactFramework.ComponentModel.PropertySortDescriptor sortDescriptor)
        {
            // The single sort descriptor is wrapped in an array because the base method takes a
            // sequence of them.
            return GetList(filterSpecification, () => new DocumentTypeInfo(), GetSelectQuery, new[] { sortDescriptor });
        }


        /// <summary>
        /// Restituisce la query di estrazione
        /// </summary>
        /// <returns>Stringa contenente la query di estrazione</returns>
        private static String GetSelectQuery()
        {
            return @"SELECT [_Dirty], [ID], [Name], [PropertiesMask] FROM [_DocumentTypes]";
        }
        #endregion
        #endregion


        #region Base class         
        /// <inheritdoc/>
        protected override void Initialize(IDataRecord record)
        {
            // Column ordinals 0 to 3 must follow the column order in GetSelectQuery. Fields are
            // assigned directly because the ID and Name setters throw and PropertiesMask would
            // raise change notifications.
            _dirty = record.GetBoolean(0);
            // The ID column is read as a byte, so stored identifiers are limited to 0..255 and
            // then widened to Int32.
            _id = record.GetByte(1);
            _name = record.GetString(2);
            // The mask is stored in one byte, so only flags within the low 8 bits survive a load.
            _propertiesMask = (DocumentTypeProperties)record.GetByte(3);
        }
        #endregion


        /// <summary>
        /// Determina se il primo valore di tipo <see cref="DocumentTypeInfo"/> è uguale al secondo
        /// </summary>
        /// <param name="left">Primo valore da confrontare</param>
        /// <param name="right">Secondo valore da confrontare</param>
        /// <returns><value>True</value> se il primo valore di tipo <see cref="DocumentTypeInfo"/> è uguale al secondo, <value>false</value> altrimenti</returns>
        public static Boolean operator ==(DocumentTypeInfo left, DocumentTypeInfo right)
        {
            // Resolves to the static Object.Equals. Two nulls are equal, one null is not, and
            // otherwise the virtual Equals(Object) decides.
            return Equals(left, right);
        }


        /// <summary>
        /// Determina se il primo valore di tipo <see cref="DocumentTypeInfo"/> è diverso dal secondo
        /// </summary>
        /// <param name="left">Primo valore da confrontare</param>
        /// <param name="right">Secondo valore da confrontare</param>
        /// <returns><value>True</value> se il primo valore di tipo <see cref="DocumentTypeInfo"/> è diverso dal secondo, <value>false</value> altrimenti</returns>
        public static Boolean operator !=(DocumentTypeInfo left, DocumentTypeInfo right)
        {
            return !Equals(left, right);
        }


        #region IEquatable Members         
        /// <summary>
        /// Determina se l'oggetto corrente è uguale all'oggetto specificato.
        /// </summary>
        /// <param name="other">L'oggetto con cui effettuare il confronto.</param>
        /// <returns><value>true</value> se l'oggetto corrente è uguale all'oggetto <value>other</value>, <value>false</value> altrimenti.</returns>
        public Boolean Equals(DocumentTypeInfo other)
        {
            // This goes through operator ==, which calls Object.Equals. That checks references and
            // null before any virtual call, so the null test does not recurse.
            if(other == null)
                return false;

            if(ReferenceEquals(this, other))
                return true;

            return other.ID == ID;
        }
        #endregion
    }
}
