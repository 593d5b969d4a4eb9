using System;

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
