using System.Text.RegularExpressions;

namespace PelsaVio.Web
{
    /// <summary>Text checks.</summary>
    public static class Strings
    {
        /// <summary>input matches pattern; false for null.</summary>
        public static bool RegexValid(string input, string pattern)
        {
            return input != null && Regex.IsMatch(input, pattern);
        }
    }
}
