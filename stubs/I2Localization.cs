// Stand-in for I2 Localization (I2.Loc): terms are read from the project's language table,
// I2Languages.csv (a key column, then one column per language code).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace I2.Loc
{
    public static class LocalizationManager
    {
        private static string[] codes;
        private static Dictionary<string, string[]> terms;

        public static string CurrentLanguageCode { get; set; } = "en";

        public static string GetTranslation(string Term)
        {
            if (terms == null)
            {
                var rows = File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "I2Languages.csv")).Select(line => line.Split(',')).ToList();
                codes = rows[0];
                terms = rows.Skip(1).Where(row => row.Length == codes.Length).ToDictionary(row => row[0]);
            }
            int column = Array.IndexOf(codes, CurrentLanguageCode);
            return column > 0 && Term != null && terms.TryGetValue(Term, out var row) ? row[column] : null;
        }
    }
}
