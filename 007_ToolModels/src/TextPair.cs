namespace Tool.Models
{
    /// <summary>
    /// A source string and its counterpart.
    /// </summary>
    class TextPair
    {
        public string Source { get; set; }

        public string Target { get; set; }
    }
}
