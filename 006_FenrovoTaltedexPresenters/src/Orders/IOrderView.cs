using Fenrovo.CompactFramework.Presentation;
using Fenrovo.Taltedex.Business.Model;
using Fenrovo.Taltedex.Presenters.Operations;

namespace Fenrovo.Taltedex.Presenters.Orders
{
    /// <remarks>
    /// Există condiţii speciale pentru cazurile în care comanda provine dintr-o dedrogare (manager) şi pentru
    /// cazurile în care comanda provine de la un client cu care se lucrează pentru prima dată:
    /// 1. Dedrogarea
    ///  - tipul, semnificaţia şi participanţii în dedrogare fac obiectul documentaţiei specifice dedrogărilor, 
    ///    conform indicaţiilor din Codul Comercial al companiei.
    ///  - acceptarea unei dedrogări poate implica, avizarea dedrogării de către un manager şi reîncărcarea de
    ///    către depozit (sau de către comerciant, dacă acesta are utilizator cu drepturi pe depozit) a derogării
    ///    şi a tuturor produselor vizate de derogare (însoţite de toate informaţiile necesare: preţ, cantitate,
    ///    bonus, condiţii de bonificare, promoţii, etc.), acestea sunt operaţii care nu privesc comerciantul sau
    ///    utilizatorul curent aplicaţiei.
    /// 2. Comandă pentru un client nou
    ///    Dacă un comerciant are de tratat mai multe comenzi în aceeaşi zi, cu doi clienţi noi fără relaţii 
    ///    comerciale derulate în trecut, se poate foarte bine întâmpla, din greşeală, ca manageru/operatorul 
    ///    depozitului să confunde cele două comenzi, ajungând la situaţia de a accepta o comandă greşită şi pentru 
    ///    care nu există mai târziu nicio legătură către comerciant, sau chiar de a lăsa să treacă un timp
    ///    acea comandă, având în vedere numărul mare de operaţii pe care le tratează, obobind faţă de comerciant.
    ///    În acest caz, FAD pune la dispoziţia managerului/operatorului depozitului o funcţionalitate care
    ///    permite refacerea comenzii clientului şi a produselor din comandă fără nicio modificare faţă de
    ///    varianta iniţială, o obiecţie legată de comandă - Replace Document, iar comerciantul este informat
    ///    de acest lucru, în momentul în care repoziţionează comanda respectivă - este avertizat de faptul că
    ///    trimite o comandă cu propriul id de comandă, dar care va fi humărată, se va indica şi id-ul comenzii
    ///    în curs de a fi înlocuite.
    ///  - Comenzile la client nou cu aceeaşi referinţă, care nu au intrat în derogare coexistă, cele mai noi
    ///    având o avertizare către manager a faptului ca o altă comandă cu acoeaşi referinţă cu a sa există 
    ///    în baza de date (validare manuală, cu trasmitere RM).
    ///  </remarks>
    public interface IOrderView : IBaseOperationView
    {
        /// <summary>
        /// ID-ul comenzii.
        /// </summary>
        int OrderID { get; set; }

        /// <summary>
        /// True when the order was left unfinished, so the screen reopens it for further work.
        /// </summary>
        bool IsUnfinished { get; set; }
    }
}
