namespace Tool.Models
{
    /// <summary>
    /// A source text and its target text.
    /// </summary>
    class LanguagePair
    {
        public string SourceText { get; set; }

        public string TargetText { get; set; }

        /// <summary>Other name of SourceText.</summary>
        public string A { get => SourceText; set => SourceText = value; }

        /// <summary>Other name of TargetText.</summary>
        public string B { get => TargetText; set => TargetText = value; }
    }
}
