// Stand-in for the thermal-image SDK's IRAccess.Language.LanguageLookup:
// looks a text up by key in the plain key=text table Strings.txt shipped with this assembly (English).
using System;
using System.Collections.Generic;
using System.IO;

namespace Selmetra.Thermography.IRAccess.Language
{
    public class LanguageLookup
    {
        private static Dictionary<string, string> table;

        public LanguageLookup()
        {
        }

        /// <summary>Returns the text for the key, or "" when the table lacks it.</summary>
        public static string GetString(string key)
        {
            string text;
            if (key != null && Table.TryGetValue(key, out text))
            {
                return text;
            }
            return "";
        }

        private static Dictionary<string, string> Table
        {
            get
            {
                if (table == null)
                {
                    Dictionary<string, string> t = new Dictionary<string, string>(StringComparer.Ordinal);
                    using (Stream s = typeof(LanguageLookup).Assembly.GetManifestResourceStream("Selmetra.Thermography.IRAccess.Language.Strings.txt"))
                    using (StreamReader r = new StreamReader(s))
                    {
                        string line;
                        while ((line = r.ReadLine()) != null)
                        {
                            int eq = line.IndexOf('=');
                            if (eq > 0 && !line.StartsWith("#"))
                            {
                                // "\n" in a text stands for a line break.
                                t[line.Substring(0, eq).Trim()] = line.Substring(eq + 1).Replace("\\n", "\n");
                            }
                        }
                    }
                    table = t;
                }
                return table;
            }
        }
    }
}
