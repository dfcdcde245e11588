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
            I = i;
        }

        public ProgressReport(int i, string url) : this(i)
        {
            A = 1;
            Url = url;
        }

        public ProgressReport(int i, string url, long v, long t) : this(i, url)
        {
            A = 2;
            V = v;
            T = t;
        }

        public int A { get; }

        public int I { get; }

        public string Url { get; }

        public long V { get; }

        public long T { get; }
    }
}
