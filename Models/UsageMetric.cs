/*
 * Links a decimal amount and a label to a session Guid.
 */
using System;

namespace Tool.Models
{
    internal class UsageMetric
    {
        public Guid SessionId { get; set; }

        public string Label { get; set; }

        public Decimal Amount { get; set; }
    }
}
