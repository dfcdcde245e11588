namespace Tool.Models
{
    /// <summary>
    /// A source text and its target text.
    /// </summary>
    class LanguagePair
    {
        public string SourceText { get; set; }

        public string TargetText { get; set; }
    }
}
