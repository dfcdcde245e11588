/*
 * A labelled, switchable schedule whose start and end times may each be null.
 */
using System;

namespace Tool.Models
{
    class TaskSchedule
    {
        public string Label { get; set; }

        public Boolean IsEnabled { get; set; }

        public DateTime? StartTime { get; set; }

        public DateTime? EndTime { get; set; }
    }
}
