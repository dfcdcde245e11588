/*
 * Holds a meta entry with its content, translated content and translated meta; Cv and Tcv read and
 * write ContentValue and TranslatedContent, so each pair of names shares one value.
 */
namespace Tool.Models
{
    class MetaRecord
    {
        public string Meta { get; set; }

        public string ContentValue { get; set; }

        public string TranslatedContent { get; set; }

        public string TranMeta { get; set; }

        /// <summary>Other name of ContentValue.</summary>
        public string Cv { get => ContentValue; set => ContentValue = value; }

        /// <summary>Other name of TranslatedContent (Translator).</summary>
        public string Tcv { get => TranslatedContent; set => TranslatedContent = value; }
    }
}
