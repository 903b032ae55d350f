/*
 * Set serializes a value to JSON and caches it before writing it to the database, so Get sees it
 * even when the write fails; a failed key waits in _notSaved until MigrateSettingsToDatabase
 * writes it. Get answers from the cache, else from the database, caching what it finds. One lock
 * guards both collections, and every database call runs while it is held, each with its own
 * context that is disposed after use.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using VALBETRA.Core.Common.Entities;
using VALBETRA.Core.PlatformAbstractions;
using VALBETRA.Core.Units.Database.Interfaces;

namespace VALBETRA.Core.Settings.Implementations
{
    /// <summary>
    /// Settings kept as JSON by key in the database's Settings table, with a cache in memory.
    /// A value set before the table exists is kept until <see cref="MigrateSettingsToDatabase"/> writes it.
    /// </summary>
    public class SettingsBaseService : ISettingsBaseService
    {
        private readonly IDataContextService _dataContextService;
        private readonly ILogger<SettingsBaseService> _logger;
        /// <summary>
        /// JSON text by key, not typed values: Get deserializes anew on every call.
        /// </summary>
        private readonly Dictionary<string, string> _cache = new Dictionary<string, string>();
        /// <summary>
        /// Keys whose latest value is only in the cache; Set writes the cache first, so each of
        /// them also has a cache entry.
        /// </summary>
        private readonly HashSet<string> _notSaved = new HashSet<string>();
        private readonly object _locker = new object();

        public SettingsBaseService(IDataContextService dataContextService, ILogger<SettingsBaseService> logger)
        {
            _dataContextService = dataContextService;
            _logger = logger;
        }

        public void Set<T>(T value, [CallerMemberName] string key = "")
        {
            // For example Set(5, "Count") stores the text 5 under Count, and Get<int>(0, "Count")
            // then returns 5.
            var json = JsonConvert.SerializeObject(value);
            lock (_locker)
            {
                _cache[key] = json;
                if (!TrySave(key, json))
                {
                    _notSaved.Add(key);
                }
            }
        }

        public T Get<T>(T defaultValue = default, [CallerMemberName] string key = "")
        {
            string json;
            lock (_locker)
            {
                // A missing row and a failed load both return defaultValue without caching, so the
                // next Get asks the database again.
                if (!_cache.TryGetValue(key, out json))
                {
                    json = TryLoad(key);
                    if (json == null)
                    {
                        return defaultValue;
                    }

                    _cache[key] = json;
                }
            }

            // Deserializing happens outside the lock; JSON that doesn't fit T is logged and gives
            // defaultValue, while the cache keeps the text.
            try
            {
                return JsonConvert.DeserializeObject<T>(json);
            }
            catch (JsonException e)
            {
                _logger.LogWarning(e, $"{nameof(Get)} {key}");
                return defaultValue;
            }
        }

        public void MigrateSettingsToDatabase()
        {
            lock (_locker)
            {
                // ToList copies the keys, because removing from a HashSet while enumerating it
                // would throw.
                foreach (var key in _notSaved.ToList())
                {
                    if (TrySave(key, _cache[key]))
                    {
                        _notSaved.Remove(key);
                    }
                }
            }
        }

        private string TryLoad(string key)
        {
            try
            {
                using (var context = _dataContextService.CreateContext())
                {
                    return context.Set<SettingsEntity>().FirstOrDefault(x => x.Key == key)?.Value;
                }
            }
            catch (Exception e)
            {
                _logger.LogWarning(e, $"{nameof(TryLoad)} {key}");
                return null;
            }
        }

        private bool TrySave(string key, string json)
        {
            try
            {
                using (var context = _dataContextService.CreateContext())
                {
                    var settings = context.Set<SettingsEntity>();
                    // Updates the row with this key or adds one, then SaveChanges commits it; any
                    // exception on the way gives false.
                    var entity = settings.FirstOrDefault(x => x.Key == key);
                    if (entity == null)
                    {
                        settings.Add(new SettingsEntity { Key = key, Value = json });
                    }
                    else
                    {
                        entity.Value = json;
                    }

                    context.SaveChanges();
                    return true;
                }
            }
            catch (Exception e)
            {
                _logger.LogWarning(e, $"{nameof(TrySave)} {key}");
                return false;
            }
        }
    }
}
