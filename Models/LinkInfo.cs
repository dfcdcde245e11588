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

        /// <summary>Other name of IsAbsolute.</summary>
        public Boolean A { get => IsAbsolute; set => IsAbsolute = value; }

        /// <summary>Other name of Links.</summary>
        public List<string> B { get => Links; set => Links = value; }

        /// <summary>Other name of Depth.</summary>
        public int C { get => Depth; set => Depth = value; }

        /// <summary>Other name of IsExternal.</summary>
        public Boolean D { get => IsExternal; set => IsExternal = value; }
    }
}
