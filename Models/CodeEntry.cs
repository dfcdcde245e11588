namespace Tool.Models
{
    /// <summary>
    /// A code with its character, long and simple descriptions, as cached by CodeCache.
    /// </summary>
    class CodeEntry
    {
        public string Code { get; set; }

        public string Char { get; set; }

        public string Long { get; set; }

        public string Sim { get; set; }
    }
}
