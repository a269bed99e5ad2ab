using System;
using Fenrovo.CompactFramework.ComponentModel;
using Fenrovo.CompactFramework.Funq;

namespace Fenrovo.CompactFramework.Runtime {

    /// <summary>
    /// A layer of the application that registers its services in the container. There is one
    /// instance of each module; its version is the one of the assembly that holds it.
    /// </summary>
    public abstract class RuntimeModule<T> : Singleton<T>, IFunqlet
        where T : RuntimeModule<T>, new() {

        public abstract void Configure(Container container);

        public Version Version {
            get { return typeof(T).Assembly.GetName().Version; }
        }
    }
}
