/*
 * Resolves services from factories registered per type. Register stores a registration in a locked
 * dictionary. Resolve and TryResolve look it up and ask the registration for an instance, which is
 * either built fresh each time or built once and kept. Kept disposable instances are tracked and
 * disposed with the container, and after that every lookup throws.
 */
using System;
using System.Collections.Generic;
using Fenrovo.CompactFramework.ComponentModel.IoC;

namespace Fenrovo.CompactFramework.Funq
{
    /// <summary>
    /// A small dependency container: a factory per service type, an optional initializer that runs
    /// after each build, and a reuse scope. Kept instances are disposed with the container.
    /// </summary>
    public class Container : IDependencyResolver, IDisposable
    {
        private readonly object _lockObject = new object();
        private readonly Dictionary<Type, IRegistration> _registrations = new Dictionary<Type, IRegistration>();
        /// <summary>
        /// Only shared instances land here. Instances built for the None or Request scopes are
        /// never tracked.
        /// </summary>
        private readonly List<IDisposable> _ownedInstances = new List<IDisposable>();
        private bool _disposed;

        /// <summary>
        /// A later registration of the same type replaces the earlier one.
        /// </summary>
        public Registration<TService> Register<TService>(Func<Container, TService> factory)
        {
            Guard.ArgumentNull(factory, nameof(factory));

            var registration = new Registration<TService>(factory);
            lock (this._lockObject)
            {
                // Replacing a registration drops its kept instance from lookups, but an instance
                // already tracked is still disposed with the container.
                this._registrations[typeof(TService)] = registration;
            }

            return registration;
        }

        /// <summary>
        /// Keeps an existing instance as the service.
        /// </summary>
        public void RegisterInstance<TService>(TService instance)
        {
            // The factory returns the same object and the container scope keeps it. The first
            // resolve therefore tracks it, and it is disposed with the container if it is
            // disposable.
            this.Register<TService>(c => instance).ReusedWithin(ReuseScope.Container);
        }

        public TService Resolve<TService>()
        {
            var registration = this.GetRegistration<TService>();
            if (registration == null)
            {
                throw new ResolutionException(typeof(TService));
            }

            return registration.GetInstance(this);
        }

        /// <summary>
        /// Returns the default value instead of failing when the type is not registered.
        /// </summary>
        public TService TryResolve<TService>()
        {
            var registration = this.GetRegistration<TService>();
            return registration == null ? default(TService) : registration.GetInstance(this);
        }

        public bool IsRegistered<TService>()
        {
            return this.GetRegistration<TService>() != null;
        }

        private Registration<TService> GetRegistration<TService>()
        {
            // Every lookup passes here, so Resolve, TryResolve and IsRegistered all throw
            // ObjectDisposedException once Dispose has run.
            if (this._disposed)
            {
                throw new ObjectDisposedException(nameof(Container));
            }

            lock (this._lockObject)
            {
                IRegistration registration;
                this._registrations.TryGetValue(typeof(TService), out registration);
                // The cast holds because Register always stores a Registration<TService> under
                // typeof(TService). An absent key gives null.
                return (Registration<TService>)registration;
            }
        }

        internal void TrackInstance(object instance)
        {
            var disposable = instance as IDisposable;
            // The container is never tracked in itself, so its own Dispose loop never disposes it.
            if (disposable != null && !ReferenceEquals(disposable, this))
            {
                lock (this._lockObject)
                {
                    this._ownedInstances.Add(disposable);
                }
            }
        }

        /// <summary>
        /// Disposes the kept instances, last built first.
        /// </summary>
        public void Dispose()
        {
            if (this._disposed)
            {
                return;
            }

            this._disposed = true;
            List<IDisposable> instances;
            lock (this._lockObject)
            {
                instances = new List<IDisposable>(this._ownedInstances);
                this._ownedInstances.Clear();
                this._registrations.Clear();
            }

            // Instances are tracked when their build completes. If A's factory resolves B, B is
            // tracked first, so A is disposed before the B it depends on.
            for (int i = instances.Count - 1; i >= 0; i--)
            {
                instances[i].Dispose();
            }
        }

        private interface IRegistration
        {
        }

        /// <summary>
        /// One service type's factory, initializer and reuse scope.
        /// </summary>
        public sealed class Registration<TService> : IRegistration
        {
            private readonly Func<Container, TService> _factory;
            private readonly object _instanceLock = new object();
            private Action<Container, TService> _initializer;
            /// <summary>
            /// Every scope other than None and Request, Default included, shares one instance per
            /// registration.
            /// </summary>
            private ReuseScope _scope = ReuseScope.Default;
            private bool _hasInstance;
            private TService _instance;

            internal Registration(Func<Container, TService> factory)
            {
                this._factory = factory;
            }

            /// <summary>
            /// Returns the registration so calls can be chained after Register. Changing the scope
            /// after an instance is kept does not discard that instance.
            /// </summary>
            public Registration<TService> ReusedWithin(ReuseScope scope)
            {
                this._scope = scope;
                return this;
            }

            public Registration<TService> InitializedBy(Action<Container, TService> initializer)
            {
                this._initializer = initializer;
                return this;
            }

            internal TService GetInstance(Container container)
            {
                // Fresh instances are returned untracked, so the caller owns them and must dispose
                // them.
                if (this._scope == ReuseScope.None || this._scope == ReuseScope.Request)
                {
                    return this.Create(container);
                }

                // The lock makes concurrent first resolves build only one instance. The factory
                // runs while the lock is held.
                lock (this._instanceLock)
                {
                    if (!this._hasInstance)
                    {
                        this._instance = this.Create(container);
                        // A flag rather than a null check marks the instance as built, so a
                        // factory that returns null or a default value is still called only once.
                        this._hasInstance = true;
                        container.TrackInstance(this._instance);
                    }

                    return this._instance;
                }
            }

            private TService Create(Container container)
            {
                var instance = this._factory(container);
                // The initializer runs right after the factory, for both fresh and shared
                // instances, before the instance is handed out or kept.
                this._initializer?.Invoke(container, instance);
                return instance;
            }
        }
    }

    /// <summary>
    /// Raised when a service type has no registration.
    /// </summary>
    public class ResolutionException : Exception
    {
        /// <summary>
        /// The message names the type by its full name, and ServiceType keeps the type for
        /// handlers.
        /// </summary>
        public ResolutionException(Type serviceType)
            : base("Required dependency of type " + serviceType.FullName + " could not be resolved.")
        {
            this.ServiceType = serviceType;
        }

        public Type ServiceType { get; private set; }
    }
}
