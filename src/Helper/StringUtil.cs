using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace GoogleConnect.Helper
{
    public class StringUtil
    {
        private StringUtil()
        {
        }

        /// <summary>
        /// Convert a "key1: value1 , key2: value2..." String to a Dictionary</summary>
        /// <param name="str"> The string to convert</param>
        /// <param name="keySeparator"> The key and value separator</param>
        /// <param name="separator"> Different key/value pairs separator</param>
        /// <param name="keyComparer"> The comparer used for the keys</param>
        /// <returns> The key/value pairs found in the string</returns>
        public static IDictionary<string, string> ToDictonary(string str, char keySeparator, char separator, IEqualityComparer<string> keyComparer = null)
        {
            // Example: "a: 1 , b: x: y" with ':' and ',' gives {a: "1", b: "x: y"}. Fragments
            // without a key separator are skipped.
            string pattern = string.Format(@"\s*(?<key>[^{0}{1}]+){0}(?<value>[^{1}]+)", keySeparator, separator);
            var regex = new Regex(pattern);
            // Duplicate keys throw ArgumentException. A null str throws. A null comparer uses the
            // default.
            return regex.Matches(str.Trim()).Cast<Match>().ToDictionary(m => m.Groups["key"].Value.Trim(), m => m.Groups["value"].Value.Trim(), keyComparer);
        }
    }
}
