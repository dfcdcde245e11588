/*
 * Carries an int message type, a text and a ProgressReport.
 */
using System;

namespace Tool.Models
{
    class ResponseMessage
    {
        public int Type { get; set; }

        public string Message { get; set; }

        public ProgressReport Progress { get; set; }
    }
}
