/*
 * Reports activation as the result of WebResourceHelper.SetStaticFieldValue called with four
 * TextDictionary constants.
 */
using Tool.Models;

namespace Tool.Common
{
    internal class ActivationCheck
    {
        internal static bool IsActivated()
        {
            return WebResourceHelper.SetStaticFieldValue(TextDictionary.ConstantText20, TextDictionary.ConstantText21, TextDictionary.ConstantText22, TextDictionary.ConstantText23);
        }
    }
}
