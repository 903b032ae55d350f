// Replacement of MvvmCross, written for this project: the value converters that bindings name. The
// setup fills it from the app's and the core's assemblies: every non-abstract converter class with a public
// parameterless constructor, named by its class name less "ValueConverter" or "Converter".
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace MvvmCross.Converters
{
    public interface IMvxValueConverterRegistry
    {
        void AddOrOverwrite(string name, IMvxValueConverter converter);
    }

    public interface IMvxValueConverterLookup
    {
        IMvxValueConverter Find(string converterName);
    }

    public class MvxValueConverterRegistry : IMvxValueConverterRegistry, IMvxValueConverterLookup
    {
        private readonly Dictionary<string, IMvxValueConverter> _converters = new Dictionary<string, IMvxValueConverter>();

        public void AddOrOverwrite(string name, IMvxValueConverter converter) => _converters[name] = converter;

        public IMvxValueConverter Find(string converterName)
            => converterName != null && _converters.TryGetValue(converterName, out var converter) ? converter : null;
    }

    public static class MvxValueConverterRegistryExtensions
    {
        public static void Fill(this IMvxValueConverterRegistry registry, IEnumerable<Assembly> assemblies)
        {
            foreach (var type in assemblies.Distinct().SelectMany(a => a.GetTypes()))
            {
                if (!type.IsClass || type.IsAbstract || type.ContainsGenericParameters || !typeof(IMvxValueConverter).IsAssignableFrom(type)
                    || type.GetConstructor(Type.EmptyTypes) == null)
                {
                    continue;
                }
                registry.AddOrOverwrite(NameOf(type), (IMvxValueConverter)Activator.CreateInstance(type));
            }
        }

        private static string NameOf(Type type)
        {
            foreach (var suffix in new[] { "ValueConverter", "Converter" })
            {
                if (type.Name.EndsWith(suffix, StringComparison.Ordinal) && type.Name.Length > suffix.Length) return type.Name.Substring(0, type.Name.Length - suffix.Length);
            }
            return type.Name;
        }
    }
}
