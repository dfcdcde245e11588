using System;
using MassTransit;

namespace Tool.DataAccess
{
    /// <summary>
    /// 注册码记录：K 为加密后的注册码，S 为加密盐
    /// </summary>
    internal class D23 : IId
    {
        /// <summary>
        /// A sequential id made when the record is made; KaMiDa.Check compares it with the largest
        /// stored one.
        /// </summary>
        public Guid Id { get; set; } = NewId.NextGuid();

        public string K { get; set; }

        public string S { get; set; }
    }
}
