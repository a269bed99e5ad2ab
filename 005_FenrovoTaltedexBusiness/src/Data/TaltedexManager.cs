/*
 * Abstract base for the data managers, adding a logger named after the runtime type to
 * DependencyProvider.
 */
using Fenrovo.CompactFramework.ComponentModel.IoC;
using Fenrovo.CompactFramework.Logging;

namespace Fenrovo.Taltedex.Business.Data
{
    abstract class TaltedexManager : DependencyProvider
    {
        #region Protected Properties

        protected ILog Log
        {
            // Looked up on every access, keyed by the concrete subclass.
            get { return LogManager.GetLogger(GetType()); }
        }

	    #endregion

        #region Constructors

        protected TaltedexManager()
        {
        }

        #endregion
        
    }
}
