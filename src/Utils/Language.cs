using System;
using System.Linq;
using System.Windows;

namespace TELREBEX.Client.Utils
{
    /// <summary>
    /// Texts of the current language, from the locale dictionary merged into App.xaml. A missing key
    /// gives "" (DynamicDataProvider.Schedule relies on that).
    /// </summary>
    public static class Language
    {
        public static string Get(string key)
        {
            return Find(key) ?? "";
        }

        /// <summary>
        /// Formats the template of key; an argument that is itself a known key is translated first.
        /// </summary>
        public static string Get(string key, params object[] args)
        {
            string template = Get(key);
            if (args == null || args.Length == 0)
            {
                return template;
            }
            object[] values = args.Select(a => a is string s ? (Find(s) ?? s) : a).ToArray();
            try
            {
                return string.Format(template, values);
            }
            catch (FormatException)
            {
                return template;
            }
        }

        /// <summary>
        /// Never throws: the text, or "" when the key is missing.
        /// </summary>
        public static string TryGet(string key)
        {
            return Find(key) ?? "";
        }

        private static string Find(string key)
        {
            if (string.IsNullOrEmpty(key))
            {
                return null;
            }
            try
            {
                return Application.Current.Resources[key] as string;
            }
            catch (Exception)
            {
                return null;
            }
        }
    }
}
