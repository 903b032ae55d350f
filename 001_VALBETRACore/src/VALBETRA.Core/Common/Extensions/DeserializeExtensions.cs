/*
 * Wrap Json.NET deserialization so that any exception becomes default(T). TryDeserializeString
 * also logs the exception through an ILogger<T> from the MvvmCross IoC container, while
 * TryLocalDeserializeString stays silent.
 */
using System;
using Microsoft.Extensions.Logging;
using MvvmCross;
using Newtonsoft.Json;

namespace VALBETRA.Core.Common.Extensions
{
    public static class DeserializeExtensions
    {
        public static T TryDeserializeString<T>(this string json)
        {
            try
            {
                return JsonConvert.DeserializeObject<T>(json);
            }
            catch (Exception e)
            {
                // The logger is resolved only on failure, so the IoC container must be set up
                // before malformed input reaches this point.
                var log = Mvx.IoCProvider.Resolve<ILogger<T>>();
                log.LogError(e, nameof(TryDeserializeString));
                return default;
            }
        }

        public static T TryLocalDeserializeString<T>(this string json)
        {
            try
            {
                return JsonConvert.DeserializeObject<T>(json);
            }
            catch (Exception)
            {
                return default;
            }
        }
    }
}
