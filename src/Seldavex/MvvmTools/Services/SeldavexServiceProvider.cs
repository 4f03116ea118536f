/*
 * Static per-type service registry: Register stores or replaces the instance under typeof(T), and
 * Resolve throws KeyNotFoundException if nothing was registered for T.
 */
using System;
using System.Collections.Generic;

namespace Seldavex.MvvmTools.Services
{
    public static class SeldavexServiceProvider
    {
        private static readonly Dictionary<Type, object> s_services = new Dictionary<Type, object>();

        public static void Register<T>(T service)
        {
            s_services[typeof(T)] = service;
        }

        public static T Resolve<T>()
        {
            return (T)s_services[typeof(T)];
        }
    }
}
