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

        /// <summary>Other name of IsMatch.</summary>
        public Boolean A { get => IsMatch; set => IsMatch = value; }

        /// <summary>Other name of Includes.</summary>
        public List<string> B { get => Includes; set => Includes = value; }

        /// <summary>Other name of Excludes.</summary>
        public List<string> C { get => Excludes; set => Excludes = value; }

        /// <summary>Other name of MaxCount.</summary>
        public int D { get => MaxCount; set => MaxCount = value; }
    }
}
