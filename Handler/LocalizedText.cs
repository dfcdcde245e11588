using System.Collections.Generic;
using System.Linq;
using Tool.Common;

namespace Tool.Handler
{
    internal class LocalizedText
    {
        /// <summary>
        /// Text is stored as character codes and each code is cast straight to a char, so every
        /// value must fit in one UTF-16 unit.
        /// </summary>
        private static List<int> FirstChars { get; } = new List<int> {
           27880,20876,25104,21151,65292,35831,37325,21551,36719,20214,12290
        };

        private static List<int> SecondChars { get; } = new List<int> {
           24050,22797,21046
        };
        /// <summary>
        /// Builds the text shown after a successful activation.
        /// </summary>
        internal static string BuildFirstText()
        {
            return string.Join("", FirstChars.Select(p => (char)p));
        }
        internal static string BuildSecondText()
        {
            return string.Join("", SecondChars.Select(p => (char)p));
        }
    }
}
