namespace Tool.Models
{
    /// <summary>
    /// Plain settings holder for rounds, a count, a limit and a flag; nothing here ties Count or
    /// Rounds to Limit.
    /// </summary>
    class Elong
    {
        public int Rounds { get; set; }

        public int Count { get; set; }

        public int Limit { get; set; }

        public bool Less { get; set; }

        public string Code { get; set; }
    }
}
