namespace Tool.Models
{
    /// <summary>
    /// Keyed by _id through IRecord.
    /// </summary>
    class SessionRecord : IRecord
    {
        public int _id { get; set; }

        public long Size { get; set; }

        public string Label { get; set; }
    }
}
