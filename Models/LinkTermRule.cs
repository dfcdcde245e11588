using System;
using System.Collections.Generic;

namespace Tool.Models
{
    /// <summary>
    /// Keywords that mark a link in free text (extensions such as ".jpg"); with CheckBoundary set a term must
    /// also pass the link boundary check.
    /// </summary>
    class LinkTermRule
    {
        public List<string> List { get; set; }

        public Boolean CheckBoundary { get; set; }
    }
}
