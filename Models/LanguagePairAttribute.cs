using System;

namespace Tool.Models
{
    /// <summary>
    /// The source and target language codes of a translation direction, read back by
    /// EnumHelper.GetCustomAttributeValue.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    class LanguagePairAttribute : Attribute
    {
        public LanguagePairAttribute(string from, string to)
        {
            From = from;
            To = to;
        }

        public string From { get; }

        public string To { get; }
    }
}
