namespace Tool.Models
{
    /// <summary>
    /// Marks a span for one object; nothing here enforces that Begin is not after End.
    /// </summary>
    class TimeSpanRecord
    {
        public string ObjectId { get; set; }

        public long Begin { get; set; }

        public long End { get; set; }

        /// <summary>Other name of ObjectId.</summary>
        public string McId { get => ObjectId; set => ObjectId = value; }

        /// <summary>
        /// 允许同时运行的采集数（005 的 ServerModel）
        /// </summary>
        public int Smt { get; set; }
    }
}
