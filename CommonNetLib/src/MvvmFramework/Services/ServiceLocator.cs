using System;
using System.Collections.Generic;

namespace CommonNetLib.MvvmFramework.Services
{
    /// <summary>
    /// Holds the services of the process by their interface type. A service is registered once at
    /// start; Resolve returns it, or the default value when none is registered.
    /// </summary>
    public static class ServiceLocator
    {
        private static readonly Dictionary<Type, object> _services = new Dictionary<Type, object>();

        public static void Register<T>(T service)
        {
            lock (_services)
            {
                _services[typeof(T)] = service;
            }
        }

        public static T Resolve<T>()
        {
            object service;
            lock (_services)
            {
                _services.TryGetValue(typeof(T), out service);
            }
            return (T)service;
        }
    }
}
