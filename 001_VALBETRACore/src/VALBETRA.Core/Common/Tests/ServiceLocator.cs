/*
 * Static registry that maps an interface type to one shared object, filled by RegisterService and
 * read by Resolve.
 */
using System;
using System.Collections.Generic;
using VALBETRA.Core.Common.Exceptions;

namespace VALBETRA.Core.Common.Tests
{
    public static class ServiceLocator
    {
        static readonly IDictionary<Type, object> Services = new Dictionary<Type, object>();

        public static void RegisterService<TIService, TService>(TService obj)
            where TService : TIService
        {
            // Registering a type that is already present replaces its object, so the last
            // registration wins.
            if (!Services.ContainsKey(typeof(TIService)))
            {
                Services.Add(typeof(TIService), obj);
            }
            else
            {
                Services[typeof(TIService)] = obj;
            }
        }

        public static TIService Resolve<TIService>()
        {
            try
            {
                // Only the exact TIService key matches, so a lookup by a concrete type that was
                // registered under an interface fails.
                return (TIService)Services[typeof(TIService)];
            }
            catch (KeyNotFoundException)
            {
                // Turns the dictionary's missing-key error into the project's exception, which
                // carries the short type name.
                throw new ServiceLocatorKeyNotFoundException(typeof(TIService).Name);
            }
        }
    }
}
