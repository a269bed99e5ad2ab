using System;

namespace Fenrovo.CompactFramework.ComponentModel.IoC
{
    /// <summary>
    /// Reaches the one resolver the application set at start-up. Types that need services derive
    /// from it or call GetDependency directly.
    /// </summary>
    [Serializable]
    public abstract class DependencyProvider
    {
        private static IDependencyResolver _resolver;

        public static void SetDependencyResolver(IDependencyResolver resolver)
        {
            _resolver = resolver;
        }

        /// <summary>
        /// Fails when no resolver is set, since nothing could be resolved then.
        /// </summary>
        public static T GetDependency<T>()
        {
            if (_resolver == null)
            {
                throw new InvalidOperationException("No dependency resolver has been set.");
            }

            return _resolver.Resolve<T>();
        }
    }
}
