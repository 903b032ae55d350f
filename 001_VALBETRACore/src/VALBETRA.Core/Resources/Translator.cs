/*
 * Looks up localized strings for the current culture in an embedded resource set, fills in
 * optional format arguments, and falls back to returning the key itself. A single ResourceManager,
 * built once in the static constructor, serves every call.
 */
using System;
using System.Globalization;
using System.Reflection;
using System.Resources;
using System.Text;
using VALBETRA.Core.PlatformAbstractions;
using Microsoft.Extensions.Logging;
using MvvmCross;

namespace VALBETRA.Core.Resources
{
    public static class Translator
    {
        private static readonly ResourceManager ResManager;

        static Translator()
        {
            var assembly = typeof(Translator).GetTypeInfo().Assembly;

            ResManager = new ResourceManager("VALBETRA.Core.Res", assembly);
        }

        public static string GetText(string key = null, params object[] parameters)
        {
            try
            {
                // A null key becomes an empty name before lookup. Resources store line breaks as
                // the literal two characters backslash-n, and these are turned into real newlines.
                string resourceString = ResManager.GetString(key ?? string.Empty, CultureInfo.CurrentCulture)
                    ?.Replace("\\n", "\n");

                // A missing or empty resource gives back the key unchanged, so a null key returns
                // null.
                if (string.IsNullOrEmpty(resourceString))
                {
                    return key;
                }

                // Formatting happens only when arguments are given. For example, a resource "{0}
                // of {1}" with one argument throws a FormatException, which is caught below.
                return parameters != null && parameters.Length != 0
                    ? string.Format(resourceString, parameters)
                    : resourceString;
            }
            catch (Exception ex)
            {
                // The logger is resolved from the MvvmCross container on each failure, and the
                // method then falls through to return the key.
                Mvx.IoCProvider.Resolve<ILogger<string>>().Log(LogLevel.Warning, ex, nameof(GetText));
            }

            return key;
        }
    }
}
