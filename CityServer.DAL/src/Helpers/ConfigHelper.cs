/*
 * Reads and writes string key/value settings through UnitOfWork's configRepository and converts
 * them to typed values with the invariant culture. Get<T> queries the store on every call. When a
 * key is missing or blank, it writes the supplied default back so that the default becomes the
 * stored value. Set and Remove each commit their own unit of work: Set clears the static _config
 * dictionary and Remove reloads it. Config fills that dictionary lazily with every row.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Globalization;
using System.Threading;
using CityServer.BLL.Core;
using CityServer.DAL.Core;
using CityServer.DAL.Entity;

namespace CityServer.DAL.Helpers
{
    public static class ConfigHelper
    {
        /// <summary>
        /// Cached copy of every config row. Null means the next Config read loads it again from the
        /// store.
        /// </summary>
        private static Dictionary<string, object> _config;

        /// <summary>
        /// Compares the current thread's culture name, so the result depends on the calling thread,
        /// not on stored config.
        /// </summary>
        public static bool IsRuCulture => Thread.CurrentThread.CurrentCulture.Name == "ru-RU";

        public static IReadOnlyDictionary<string, object> Config
        {
            get { return _config ?? (_config = Get()); }
            // The setter casts the value to Dictionary and then writes each entry through Set(key,
            // value). Each Set clears the cache, so assigning a non-empty dictionary leaves
            // _config null and the next read reloads it from the store. Assigning null just clears
            // the cache.
            set { Set(_config = (Dictionary<string, object>)value); }
        }

        private static Dictionary<string, object> Get()
        {
            using (var uow = new UnitOfWork())
            {
                // ToDictionary throws if two rows share a key. Values stay as their stored
                // strings, typed as object.
                return uow.configRepository
                    .AsQueryable()
                    .ToDictionary(i => i.key, i => (object)i.value);
            }
        }

        private static void Set(IReadOnlyDictionary<string, object> config)
        {
            if (config != null) foreach (var c in config) Set(c.Key, Convert.ToString(c.Value, CultureInfo.InvariantCulture));
            else _config = null;
        }

        private static T ConvertValue<T>(object value)
        {
            var type = typeof(T);
            // Convert.ChangeType cannot target Nullable directly, so Nullable<T> is unwrapped to
            // its underlying type first. A null value yields default, which is null.
            if (type.IsGenericType && type.GetGenericTypeDefinition().Equals(typeof(Nullable<>)))
            {
                if (value == null) return default(T);
                type = Nullable.GetUnderlyingType(type);
            }
            return (T)Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
        }
        /// <summary>
        /// Get value from conf base
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="key"></param>
        /// <param name="dfltValue"></param>
        /// <returns></returns>
        public static T Get<T>(string key, T dfltValue = default(T))
        {
            try
            {
                using (var uow = new UnitOfWork())
                {
                    var result = uow.configRepository.AsQueryable().FirstOrDefault(i => i.key == key);
                    // A missing key is inserted with the default through Set, which uses its own
                    // unit of work and clears the cache.
                    if (result == null)
                    {
                        result = Set(key, dfltValue);
                    }
                    else
                    {
                        // A blank or whitespace value is replaced in place by the default. For
                        // example, Get("Limit", 10) on a row holding " " stores "10" and returns
                        // 10.
                        if (string.IsNullOrWhiteSpace(result.value))
                        {
                            result.value = dfltValue == null ? null : Convert.ToString(dfltValue, CultureInfo.InvariantCulture);
                            uow.configRepository.Update(result, false);
                            uow.Commit();
                        }
                    }

                    var type = typeof (T);
                    try
                    {
                        // For a Nullable T, a stored null returns null. Any other value is
                        // converted to the underlying type: int? from "5" gives 5.
                        if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof (Nullable<>))
                        {
                            if (result.value == null) return (T) (object) null;
                            Logger.TraceLogST("Config Get (nullable): " + result.key + " = " + result.value);
                            return (T) Convert.ChangeType(result.value, Nullable.GetUnderlyingType(type), CultureInfo.InvariantCulture);
                        }

                        Logger.TraceLogST("Config Get (not nullable): " + result.key + " = " + result.value);
                        // This trace converts the value a second time, so a conversion failure can
                        // already surface on this line.
                        Logger.TraceLogST("Config Get (nullable): Converted  = " + Convert.ToString((T)Convert.ChangeType(result.value, type, CultureInfo.InvariantCulture), CultureInfo.InvariantCulture));
                        // With the invariant culture a decimal uses a dot, so "1.5" becomes 1.5 as
                        // a double. A null value converts to null for a reference type such as
                        // string, but throws for a value type.
                        return (T) Convert.ChangeType(result.value, type, CultureInfo.InvariantCulture);
                    }
                    catch
                    {
                        // Any conversion error is replaced by this message naming the value, type
                        // and key. The original exception is not attached as the inner exception.
                        throw new Exception("Config.Get<T>: An error occurred during converting '" + result.value + "' to '" + type + "' type of '" + key + "' key. Consider to change regional settings or swap dots('.'), commas(','), slashes('/'), hyphens('-') and so on if it's numbers or dates.");
                    }
                }
            }
            catch (Exception ex)
            {
                // Logs the stack trace and rethrows, so the caller still receives the exception.
                Logger.TraceLogST(ex.StackTrace);
                throw;
            }
        }

        public static config Set<T>(string key, T value)
        {
            using (var uow = new UnitOfWork())
            {
                var result = uow.configRepository.AsQueryable().FirstOrDefault(i => i.key == key);
                if (result == null)
                    result = uow.configRepository.Insert(
                        new config { key = key, value = value == null ? null : Convert.ToString(value, CultureInfo.InvariantCulture) }, false);
                else
                {
                    // Null is stored as null, here as on the insert path.
                    result.value = value == null ? null : Convert.ToString(value, CultureInfo.InvariantCulture);
                    uow.configRepository.Update(result, false);
                }
                // The commit happens before the cache is cleared, so a later Config read sees the
                // new value.
                uow.Commit();
                _config = null;
                return result;
            }
        }

        public static void Remove(string key)
        {
            using (var uow = new UnitOfWork())
            {
                var result = uow.configRepository.AsQueryable().FirstOrDefault(i => i.key == key);
                // Removing a key that does not exist does nothing.
                if (result == null) return;
                uow.configRepository.Delete(result);
                uow.Commit();
                // Unlike Set, this reloads the cache at once instead of clearing it.
                _config = Get();
            }
        }
    }
}
