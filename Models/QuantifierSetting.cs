namespace Tool.Models
{
    /// <summary>
    /// Plain settings holder for rounds, a count, a limit and a flag; nothing here ties Count or
    /// Rounds to Limit.
    /// </summary>
    class QuantifierSetting
    {
        public int Rounds { get; set; }

        public int Count { get; set; }

        public int Limit { get; set; }

        public bool Less { get; set; }

        public string Code { get; set; }

        /// <summary>Other name of Rounds.</summary>
        public int Rd { get => Rounds; set => Rounds = value; }

        /// <summary>Other name of Count.</summary>
        public int N { get => Count; set => Count = value; }

        /// <summary>Other name of Limit.</summary>
        public int M { get => Limit; set => Limit = value; }
    }
}
