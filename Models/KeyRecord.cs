using System;

namespace Tool.Models
{
    /// <summary>
    /// One stored licence key item; the checks read them ordered by SqlGuid of Id.
    /// </summary>
    class KeyRecord
    {
        public Guid Id { get; set; }

        public string A { get; set; }

        public string B { get; set; }
    }
}
