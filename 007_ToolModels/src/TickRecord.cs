namespace Tool.Models
{
    /// <summary>
    /// Pairs an object with a single tick value.
    /// </summary>
    class TickRecord
    {
        public string ObjectId { get; set; }

        public long Ticks { get; set; }
    }
}
