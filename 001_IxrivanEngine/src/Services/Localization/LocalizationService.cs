using System;
using System.Collections.Generic;
using System.IO;
using Microsoft.Xna.Framework;
using Newtonsoft.Json;

namespace Ixrivan.Engine.Services.Localization
{
    /// <summary>
    /// Texts of the current locale, read from the JSON file of that locale under
    /// Content/Localization (a key-to-text object). A key the file lacks is returned as it is. The
    /// static GetText reads the service whose locale was set last.
    /// </summary>
    public class LocalizationService
    {
        public const string FOLDER = "Content/Localization";

        private static LocalizationService s_current;
        private Dictionary<string, string> _texts = new Dictionary<string, string>();
        private Locale _locale;

        public LocalizationService()
        {
            Locale = Locale.en;
        }

        /// <summary>
        /// Counts the locales set so far, so a text shown by key can tell it is out of date.
        /// </summary>
        public static int Version { get; private set; }

        /// <summary>
        /// auto and a locale without its own file fall back to English.
        /// </summary>
        public Locale Locale
        {
            get { return _locale; }
            set
            {
                s_current = this;
                _locale = value;
                _texts = _Load(value) ?? _Load(Locale.en) ?? new Dictionary<string, string>();
                Version++;
            }
        }

        public static string GetText(string key)
        {
            string text;
            if (key != null && s_current != null && s_current._texts.TryGetValue(key, out text))
                return text;
            return key;
        }

        private static Dictionary<string, string> _Load(Locale locale)
        {
            try
            {
                using (var reader = new StreamReader(TitleContainer.OpenStream(FOLDER + "/" + locale + ".json")))
                    return JsonConvert.DeserializeObject<Dictionary<string, string>>(reader.ReadToEnd());
            }
            catch (FileNotFoundException)
            {
                return null;
            }
            catch (DirectoryNotFoundException)
            {
                return null;
            }
        }
    }
}
