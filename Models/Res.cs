using System;
using System.Collections.Generic;

namespace Tool.Models
{
    /// <summary>
    /// Result of one batch download run: the start addresses, the folder written and why it failed.
    /// </summary>
    class Res : IRecord
    {
        public int _id { get; set; }

        public List<string> SiteUrls { get; set; }

        public string Dir { get; set; }

        public Boolean IsSuccess { get; set; }

        public string Reason { get; set; }

        public DateTime CreateDate { get; set; }
    }
}
