/*
 * Load picks its branch from typeof(T), while Save picks from the value's runtime type. A type
 * reads back only when both pick the matching item form.
 */
using System;
using System.Globalization;
using Newtonsoft.Json.Linq;

namespace ParkingMania.Services.SaveGame
{
    /// <summary>
    /// The typed calls the saveables make: Load reads one item through the loader's LoadItem
    /// overloads and gives the default when the item is missing, Save writes one item through the
    /// saver's SaveItem overloads. Enums are stored as int, double as its round-trip string.
    /// </summary>
    public static class SaveGameExtensions
    {
        public static T Load<T>(this ILoader loader, string itemName, T defaultValue = default(T))
        {
            // The default is boxed here, and each branch replaces it only with what the loader
            // gives back.
            object value = defaultValue;
            Type type = typeof(T);
            // Enums go through int. The default is converted with Convert.ToInt32, and the stored
            // int is mapped back by Enum.ToObject, even when it names no member.
            if (type.IsEnum)
            {
                int i;
                loader.LoadItem(itemName, out i, Convert.ToInt32(defaultValue));
                return (T)Enum.ToObject(type, i);
            }
            if (type == typeof(int))
            {
                int i;
                loader.LoadItem(itemName, out i, (int)value);
                value = i;
            }
            else if (type == typeof(float))
            {
                float f;
                loader.LoadItem(itemName, out f, (float)value);
                value = f;
            }
            else if (type == typeof(bool))
            {
                bool b;
                loader.LoadItem(itemName, out b, (bool)value);
                value = b;
            }
            else if (type == typeof(long))
            {
                long l;
                loader.LoadItem(itemName, out l, (long)value);
                value = l;
            }
            else if (type == typeof(ulong))
            {
                ulong u;
                loader.LoadItem(itemName, out u, (ulong)value);
                value = u;
            }
            else if (type == typeof(string))
            {
                string s;
                loader.LoadItem(itemName, out s, (string)value);
                value = s;
            }
            else if (type == typeof(JObject))
            {
                JObject o;
                loader.LoadItem(itemName, out o, (JObject)value);
                value = o;
            }
            else if (type == typeof(double))
            {
                string s;
                double d;
                // The string has a null default. The default value stays unless the loader reports
                // success and the text parses. For example, "0.1" gives 0.1.
                if (loader.LoadItem(itemName, out s, null) && double.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out d))
                    value = d;
            }
            else if (type == typeof(DateTime))
            {
                long l;
                // A stored count of seconds becomes a UTC DateTime. A missing item keeps the
                // default, which is default(DateTime) unless one is given.
                if (loader.LoadItem(itemName, out l, 0))
                    value = DateTimeOffset.FromUnixTimeSeconds(l).UtcDateTime;
            }
            else
                throw new NotSupportedException("save item of type " + type);
            return (T)value;
        }

        public static void Save<T>(this ISaver saver, string itemName, T value)
        {
            object v = value;
            // Enums are tested first, since a boxed enum fails the `is int` test.
            if (v is Enum)
                saver.SaveItem(itemName, Convert.ToInt32(v));
            else if (v is int)
                saver.SaveItem(itemName, (int)v);
            else if (v is float)
                saver.SaveItem(itemName, (float)v);
            else if (v is bool)
                saver.SaveItem(itemName, (bool)v);
            else if (v is long)
                saver.SaveItem(itemName, (long)v);
            else if (v is ulong)
                saver.SaveItem(itemName, (ulong)v);
            else if (v is double)
                saver.SaveItem(itemName, ((double)v).ToString("R", CultureInfo.InvariantCulture));
            else if (v is DateTime)
                saver.SaveItem(itemName, (DateTime)v);
            else if (v is JObject)
                saver.SaveItem(itemName, (JObject)v);
            else if (v == null || v is string)
                saver.SaveItem(itemName, (string)v);
            else
                throw new NotSupportedException("save item of type " + typeof(T));
        }

        /// <summary>
        /// Writes a value that is kept in step between the local and the server profile.
        /// </summary>
        public static void SynchronizeSave<T>(this ISaver saver, string itemName, T value)
        {
            // This goes through Save, so the same type rules and item name apply.
            saver.Save(itemName, value);
        }

        /// <summary>
        /// Whole seconds since 1970-01-01 UTC.
        /// </summary>
        public static long ToUnixEpochTime(this DateTime value)
        {
            // The value is converted to UTC first; Unspecified kinds are treated as local by
            // ToUniversalTime. Fractions are dropped, so 1.9 s after the epoch gives 1.
            return new DateTimeOffset(value.ToUniversalTime()).ToUnixTimeSeconds();
        }
    }
}
