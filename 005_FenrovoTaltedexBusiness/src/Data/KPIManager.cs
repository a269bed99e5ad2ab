/*
 * Empty internal class holding only a public parameterless constructor.
 */
namespace Fenrovo.Taltedex.Business.Data
{
    internal class KPIManager
    {
        #region Constructors

        public KPIManager()
        {
        }

        #endregion      
    }
}
