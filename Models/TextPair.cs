namespace Tool.Models
{
    /// <summary>
    /// A source string and its counterpart.
    /// </summary>
    class TextPair
    {
        public string Source { get; set; }

        public string Target { get; set; }

        /// <summary>Other name of Source.</summary>
        public string A { get => Source; set => Source = value; }

        /// <summary>Other name of Target.</summary>
        public string B { get => Target; set => Target = value; }
    }
}
