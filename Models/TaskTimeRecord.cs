/*
 * Records a string Id with its creation and last update times.
 */
using System;

namespace Tool.Models
{
    class TaskTimeRecord
    {
        public string Id { get; set; }

        public DateTime CreatedAt { get; set; }

        public DateTime UpdatedAt { get; set; }
    }
}
