using System;
using System.Collections.Generic;
using DwrUtility;

namespace Tool.Models
{
    /// <summary>
    /// Outcome of a parse: the pairs found, any warnings and a total.
    /// </summary>
    class ParseResult
    {
        public Boolean Success { get; set; }

        public List<KeyValue> Pairs { get; set; }

        public List<string> Warnings { get; set; }

        /// <summary>
        /// Total is set separately, so it need not equal Pairs.Count.
        /// </summary>
        public int Total { get; set; }

        /// <summary>Other name of Success.</summary>
        public Boolean A { get => Success; set => Success = value; }

        /// <summary>Other name of Pairs.</summary>
        public List<KeyValue> B { get => Pairs; set => Pairs = value; }

        /// <summary>Other name of Warnings.</summary>
        public List<string> C { get => Warnings; set => Warnings = value; }

        /// <summary>Other name of Total.</summary>
        public int D { get => Total; set => Total = value; }
    }
}
