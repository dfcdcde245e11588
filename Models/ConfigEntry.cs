/*
 * Pairs an application Guid with one string value, so each entry holds a single setting for that
 * application.
 */
using System;

namespace Tool.Models
{
    class ConfigEntry
    {
        public Guid ApplicationId { get; set; }

        /// <summary>
        /// 值
        /// </summary>
        public String Value { get; set; }
    }
}
