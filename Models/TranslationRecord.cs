namespace Tool.Models
{
    /// <summary>
    /// A translation pair stored as a record.
    /// </summary>
    class TranslationRecord: IRecord
    {
        public string Source { get; set; }

        public string Target { get; set; }

        public int _id { get; set; }

        /// <summary>Other name of Source (Translator: TranslationRecord.A).</summary>
        public string A { get => Source; set => Source = value; }

        /// <summary>Other name of Target (Translator: TranslationRecord.B).</summary>
        public string B { get => Target; set => Target = value; }

    }
}
