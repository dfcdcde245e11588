namespace Tool.Models
{
    /// <summary>
    /// The state of one progress slot: State is 0 when Slot is free again, 1 when it starts on Url,
    /// 2 while ReceivedBytes of TotalBytes of Url have arrived.
    /// </summary>
    class ProgressReport
    {
        public ProgressReport(int i)
        {
            Slot = i;
        }

        public ProgressReport(int i, string url) : this(i)
        {
            State = 1;
            Url = url;
        }

        public ProgressReport(int i, string url, long v, long t) : this(i, url)
        {
            State = 2;
            ReceivedBytes = v;
            TotalBytes = t;
        }

        public int State { get; }

        public int Slot { get; }

        public string Url { get; }

        public long ReceivedBytes { get; }

        public long TotalBytes { get; }
    }
}
