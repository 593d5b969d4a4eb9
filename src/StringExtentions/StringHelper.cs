using System;
using System.Text.RegularExpressions;

namespace HybridAutomaton.StringExtentions
{
    public static class StringHelper
    {
        /// <summary>
        /// Make the first character capital, append "_loc"
        /// </summary>
        /// <param name="s">string, that is changed</param>
        public static string makeLocationVariableName(this string s)
        {
            return makeFirstCapital(s) + "_loc";
        }
        public static string makeFirstCapital(this string s)
        {
            if (s == null || s == "") return s;
            return s[0].ToString().ToUpper() + s.Substring(1);
        }
        public static string makeFirstSmall(this string s)
        {
            if (s == null || s == "") return s;
            return s[0].ToString().ToLower() + s.Substring(1);
        }
        /// <summary>
        /// Replaces oldName where it stands as a whole name: X2 in "[X2,AX2]" but not in AX2
        /// </summary>
        public static string replaceName(this string s, string oldName, string newName)
        {
            return Regex.Replace(s, "\\b" + Regex.Escape(oldName) + "\\b", newName);
        }
        public static string makeLettersOnly(this string s)
        {
            if (s == null) return s;
            string result = "";
            for (int i = 0; i < s.Length; i++)
                if ((s[i] >= 'a' && s[i] <= 'z') || (s[i] >= 'A' && s[i] <= 'Z'))
                    result += s[i];
            return result;
        }
    }
}
