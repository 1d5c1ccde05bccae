/*
 * Turns a label into title case without trailing colons or spaces, then restores lower-case
 * suffixes on leading ordinals from 1st to 4th.
 */
using System;
using System.Globalization;
using System.Linq;

namespace Honeywell.TalriVan.HP3000SmartClient.Utilities
{
    public class StringManipulation
    {
        private static string[] specialWords = {"1st", "2nd", "3rd", "4th"};

        public static string TitleCase_StripColon(string input)
        {
            input = input.ToLower();

            var textInfo = new CultureInfo("en-US", false).TextInfo;
            input = textInfo.ToTitleCase(input);

            input = input.TrimEnd(new[] {':', ' '});

            if (!string.IsNullOrEmpty(input) && input.Length > 0)
            {
                var firstCharacter = input.Substring(0, 1);
                int num;
                // ToTitleCase turns 3rd into 3Rd: '3RD FLOOR:' becomes '3Rd Floor', its first
                // three characters match 3rd ignoring case, and the result is '3rd Floor'; 5th
                // stays 5Th.
                if (int.TryParse(firstCharacter, out num) && input.Length >= 3)
                {
                    var startsWith = input.Substring(0, 3);
                    var specialWord = specialWords.Where(w => w.StartsWith(startsWith, StringComparison.InvariantCultureIgnoreCase)).FirstOrDefault();
                    if (specialWord != null)
                        input = input.Replace(startsWith, specialWord);
                }
            }

            return input;
        }
    }
}
