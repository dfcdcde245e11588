namespace Tool.Models
{
    /// <summary>
    /// A translation pair stored as a record.
    /// </summary>
    class TranslationRecord: IRecord
    {
        public string Source { get; set; }

        public string Target { get; set; }

        public int RecordId { get; set; }

    }
}
