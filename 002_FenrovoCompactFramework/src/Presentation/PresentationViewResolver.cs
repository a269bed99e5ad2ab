/*
 * Supplies views from the dependency container through one shared instance that is created on
 * first use. Default checks the static field, takes the lock and checks again, so a thread that
 * waited on the lock reuses the instance the first thread built. GetView asks the inherited
 * GetDependency for the view type, and GetViewCreator returns that same lookup as a delegate, so
 * the lookup runs each time the delegate is called.
 */
using System;
using Fenrovo.CompactFramework.ComponentModel.IoC;

namespace Fenrovo.CompactFramework.Presentation
{
    /// <summary>
    /// This class implements the IPresentationViewResolver interface.
    /// </summary>
    public class PresentationViewResolver : DependencyProvider, IPresentationViewResolver
    {
        #region Private Properties

        private static readonly object _lockObject = new object();

        private static PresentationViewResolver _defaultResolver;

        #endregion

        #region Constructors

        /// <summary>
        /// Protected, so other code reaches the shared resolver through Default, while subclasses
        /// can still be constructed.
        /// </summary>
        protected PresentationViewResolver()
        {}

        public static PresentationViewResolver Default
        {
            get
            {
                if (_defaultResolver == null)
                {
                    lock (_lockObject)
                    {
                        if (_defaultResolver == null)
                        {
                            _defaultResolver= new PresentationViewResolver();
                        }
                    }
                }

                return _defaultResolver;
            }
        }
        #endregion

        #region Public Methods

        public V GetView<V>() where V : IPresentationView
        {
            return GetDependency<V>();
        }

        public Func<V> GetViewCreator<V>() where V : IPresentationView
        {
            return GetView<V>;
        }
        #endregion
    }
}
