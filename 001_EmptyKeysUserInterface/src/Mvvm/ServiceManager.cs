using System;
using System.Collections.Generic;

namespace EmptyKeys.UserInterface.Mvvm
{
    /// <summary>
    /// Service locator: the host registers services (such as the clipboard) that controls look up by type.
    /// </summary>
    public class ServiceManager
    {
        private static readonly ServiceManager instance = new ServiceManager();

        private readonly Dictionary<Type, object> services = new Dictionary<Type, object>();

        /// <summary>
        /// Gets the shared instance.
        /// </summary>
        public static ServiceManager Instance
        {
            get { return instance; }
        }

        /// <summary>
        /// Registers a service under its type, replacing an earlier one.
        /// </summary>
        /// <typeparam name="T">The service type.</typeparam>
        /// <param name="service">The service.</param>
        public void AddService<T>(T service)
        {
            this.services[typeof(T)] = service;
        }

        /// <summary>
        /// Gets the service registered under the type, or null.
        /// </summary>
        /// <typeparam name="T">The service type.</typeparam>
        /// <returns>The service, or null when none is registered.</returns>
        public T GetService<T>()
        {
            object service;
            this.services.TryGetValue(typeof(T), out service);
            return (T)service;
        }
    }
}
