using System;
using System.Collections.Generic;

namespace DortaVan.PCL.Helpers
{
    /// <summary>
    /// The platform registers its implementations at start; each is created once, on first use.
    /// </summary>
    public class ServiceLocator
    {
        static ServiceLocator _instance;

        public static ServiceLocator Instance
        {
            get { return _instance ?? (_instance = new ServiceLocator()); }
        }

        private readonly Dictionary<Type, Lazy<object>> registrations = new Dictionary<Type, Lazy<object>>();

        public void Register<TContract, TImpl>() where TImpl : TContract, new()
        {
            registrations[typeof(TContract)] = new Lazy<object>(() => new TImpl());
        }

        /// <summary>
        /// Returns the registered implementation, or null when none was registered.
        /// </summary>
        public T Resolve<T>() where T : class
        {
            return registrations.TryGetValue(typeof(T), out var implementation) ? (T)implementation.Value : null;
        }
    }
}
