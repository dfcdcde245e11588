/*
 * Reply model for a translation request: an error code and message, the from and to language
 * codes, and a list of src and dst text pairs.
 */
using System;
using System.Collections.Generic;

namespace Tool.Models
{
    class TranslateResponse
    {
        /// <summary>
        /// Starts at 52000, so an instance that never has error_code set reads 52000.
        /// </summary>
        public Int32 error_code { get; set; } = 52000;

        public string error_msg { get; set; }

        public string from { get; set; }

        public string to { get; set; }

        public List<TranslateResult> trans_result { get; set; }
    }

    class TranslateResult
    {
        public string src { get; set; }

        public string dst { get; set; }
    }
}
