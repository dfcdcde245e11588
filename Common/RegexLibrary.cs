/*
 * Exposes five regexes built from TextCatalog patterns with the shared ignore-case single-line
 * options; each property read constructs a new Regex, so callers reusing one should keep the
 * reference.
 */
using System.Text.RegularExpressions;
using Tool.Models;

namespace Tool.Common
{
    internal class RegexLibrary
    {
        internal static Regex FirstRegex => new Regex(TextCatalog.LookupText04, ComparerConstants.IgnoreCaseSingleLineOptions);
        internal static Regex SecondRegex => new Regex(TextCatalog.LookupText06, ComparerConstants.IgnoreCaseSingleLineOptions);
        internal static Regex ThirdRegex => new Regex(TextCatalog.LookupText05, ComparerConstants.IgnoreCaseSingleLineOptions);
        internal static Regex FourthRegex => new Regex(TextCatalog.LookupText10, ComparerConstants.IgnoreCaseSingleLineOptions);
        internal static Regex FifthRegex => new Regex(TextCatalog.LookupText07, ComparerConstants.IgnoreCaseSingleLineOptions);
    }
}
