namespace Tool.Models
{
    /// <summary>
    /// Keyed by RecordId through IRecord.
    /// </summary>
    class SessionRecord : IRecord
    {
        public int RecordId { get; set; }

        public long Size { get; set; }

        public string Label { get; set; }
    }
}
