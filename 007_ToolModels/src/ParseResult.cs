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
    }
}
