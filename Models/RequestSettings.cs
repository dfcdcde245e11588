using System.Text;

namespace Tool.Models
{
    /// <summary>
    /// The request settings of the current job: page encoding, cookies and user agent.
    /// </summary>
    class RequestSettings
    {
        public Encoding FileEncoding { get; set; }

        public string FileEncodingName { get; set; }

        public string ByteEncodingString { get; set; }

        public string Cookies { get; set; }

        public string UserAgent { get; set; }
    }
}
