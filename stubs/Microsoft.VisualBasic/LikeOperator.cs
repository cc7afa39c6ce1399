// Stand-in for Microsoft.VisualBasic.dll, which Debian's Mono does not ship: only what the previews call,
// LikeOperator.LikeString (Visual Basic's "Like"), written for real: ? any character, * any run of characters,
// # a digit, [list] a character in the list (ranges a-z allowed), [!list] a character not in it.
using System.Text;
using System.Text.RegularExpressions;

namespace Microsoft.VisualBasic
{
    public enum CompareMethod { Binary = 0, Text = 1 }
}

namespace Microsoft.VisualBasic.CompilerServices
{
    public static class LikeOperator
    {
        public static bool LikeString(string Source, string Pattern, CompareMethod CompareOption)
        {
            var regex = new StringBuilder("^");
            var pattern = Pattern ?? "";
            for (int i = 0; i < pattern.Length; i++)
            {
                char c = pattern[i];
                if (c == '?') regex.Append('.');
                else if (c == '*') regex.Append(".*");
                else if (c == '#') regex.Append("[0-9]");
                else if (c == '[' && pattern.IndexOf(']', i + 1) > i)
                {
                    int end = pattern.IndexOf(']', i + 1);
                    string list = pattern.Substring(i + 1, end - i - 1);
                    bool negate = list.StartsWith("!");
                    if (negate) list = list.Substring(1);
                    regex.Append(negate ? "[^" : "[");
                    foreach (char l in list) regex.Append(l == '-' ? "-" : Regex.Escape(l.ToString()).Replace("]", "\\]"));
                    regex.Append(']');
                    i = end;
                }
                else regex.Append(Regex.Escape(c.ToString()));
            }
            regex.Append('$');
            var options = RegexOptions.Singleline | (CompareOption == CompareMethod.Text ? RegexOptions.IgnoreCase : RegexOptions.None);
            return Regex.IsMatch(Source ?? "", regex.ToString(), options);
        }
    }
}
