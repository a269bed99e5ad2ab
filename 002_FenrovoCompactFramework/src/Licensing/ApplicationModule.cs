/*
 * Gives each module subclass a single lazily created instance and a lazily built feature list.
 * Subclasses supply features by overriding GetAvailableFeatures, usually through CreateFeature,
 * which ties each feature to the shared Instance.
 */
using System.Collections.Generic;
using Fenrovo.CompactFramework.Collections;

namespace Fenrovo.CompactFramework.Licensing
{
    /// <summary>
    /// The self-referencing constraint gives every subclass T its own static _instance and
    /// _lockObject.
    /// </summary>
    public abstract class ApplicationModule<T> : IApplicationModule where T : ApplicationModule<T>
    {
        private static readonly object _lockObject = new object();
        private static T _instance;
        private IList<ApplicationFeature> _features;

        protected abstract IEnumerable<ApplicationFeature> GetAvailableFeatures();

        protected ApplicationModule(string name, string friendlyName = null, uint code = 0)
        {
            Guard.ArgumentNullOrEmpty(name, nameof(name));

            Name = name;
            FriendlyName = friendlyName ?? name;
            Code = code;
        }

        public static T Instance
        {
            get
            {
                // Double-checked: the unlocked test keeps later reads lock-free, and the second
                // test inside the lock stops two threads that both saw null from creating two
                // instances.
                if (_instance == null)
                {
                    lock (_lockObject)
                    {
                        if (_instance == null)
                            _instance = Reflection.Reflect.CreateInstance<T>();
                    }
                }

                return _instance;
            }
        }

        public string Name { get; protected set; }

        public string FriendlyName { get; protected set; }

        public uint Code { get; protected set; }

        public IEnumerable<IApplicationFeature> Features
        {
            get
            {
                // The list is filled from GetAvailableFeatures on first read; later reads return
                // the same list.
                if (_features == null)
                {
                    _features = new List<ApplicationFeature>();
                    _features.AddRange(GetAvailableFeatures());
                }

                return _features;
            }
        }

        /// <summary>
        /// Binds the feature to Instance rather than to the calling object, so features point at
        /// the singleton.
        /// </summary>
        protected static ApplicationFeature CreateFeature(string name, string friendlyName = null, uint code = 0)
        {
            return new ApplicationFeature(Instance, name, friendlyName, code);
        }
    }
}
