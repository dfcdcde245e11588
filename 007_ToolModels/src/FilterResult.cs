using System;
using System.Collections.Generic;

namespace Tool.Models
{
    /// <summary>
    /// Include and exclude lists plus a cap, used to decide a match.
    /// </summary>
    class FilterResult
    {
        public Boolean IsMatch { get; set; }

        public List<string> Includes { get; set; }

        public List<string> Excludes { get; set; }

        /// <summary>
        /// Nothing here says whether zero means no cap.
        /// </summary>
        public int MaxCount { get; set; }
    }
}
