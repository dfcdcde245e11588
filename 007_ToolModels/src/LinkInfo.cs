using System;
using System.Collections.Generic;

namespace Tool.Models
{
    /// <summary>
    /// Links found at one crawl depth, with flags for absolute and external links.
    /// </summary>
    class LinkInfo
    {
        public Boolean IsAbsolute { get; set; }

        public List<string> Links { get; set; }

        public int Depth { get; set; }

        public Boolean IsExternal { get; set; }
    }
}
