/*
 * Exposes a CYLEREX indicator as a list row. The group name, the insegna and the four counts are
 * read-only and read from the wrapped business object on every access. The four caption properties
 * are plain settable strings that the caller fills in. The constants repeat the row's property
 * names as strings.
 */
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.Taltedex.Business.Model.Reports;


namespace Fenrovo.Taltedex.Presenters.Reports
{
  /// <summary>Rappresenta la riga dell'elenco dei dati del cruscotto CYLEREX per le dashboard.</summary>
  /// <remarks>2019-01-10</remarks>
  public class CylerexIndicatorRowItem : RowItem<CylerexIndicatorRowItem, CylerexIndicator>
  {
    /// <summary>
    /// Each constant's value equals a property name below, so renaming a property means changing
    /// its constant too.
    /// </summary>
    public const string GruppoProperty = "Gruppo";
    public const string InsegnaProperty = "Insegna";
    public const string PotenzialeProperty = "Potenziale";
    public const string ConcordatoProperty = "Concordato";
    public const string AllestitoProperty = "Allestito";
    public const string ExecutionOKProperty = "ExecutionOK";

    #region constructors
    /// <summary>Costruttore della classe.</summary>
    /// <remarks>2018-11-14</remarks>
    public CylerexIndicatorRowItem() { }

    /// <summary>Costruttore della classe.</summary>
    /// <param name="info">Entità di origine dei dati.</param>
    /// <remarks>2018-11-14</remarks>
    public CylerexIndicatorRowItem(CylerexIndicator info) : base(info) { }
    #endregion

    #region public properties

    /// <summary>
    /// Gruppo reads the business object's Name, not a member called Gruppo.
    /// </summary>
    public string Gruppo => this.BusinessObject.Name;
    public string Insegna => this.BusinessObject.Insegna;
    public int Potenziale => this.BusinessObject.Potenziale;
    public int Concordato => this.BusinessObject.Concordato;
    public int Allestito => this.BusinessObject.Allestito;
    public int ExecutionOK => this.BusinessObject.ExecutionOK;
    /// <summary>
    /// Neither constructor sets the captions, so they stay null until the caller assigns them.
    /// </summary>
    public string PotenzialeCaption { get; set; }
    public string ConcordatoCaption { get; set; }
    public string AllestitoCaption { get; set; }
    public string ExecutionOKCaption { get; set; }

    #endregion

  }
}
