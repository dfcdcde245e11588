/*
 * Holds one text piece through its stages: original, replacement, processed and translated text,
 * plus an IsTran flag.
 */
using System;

namespace Tool.Models
{
    class TextSegment
    {
        public string RepText { get; set; }

        public string OriginalText { get; set; }

        public string DealText { get; set; }

        public Boolean IsTran { get; set; }

        public string TranText { get; set; }
    }
}
