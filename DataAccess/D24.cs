using System;
using MassTransit;

namespace Tool.DataAccess
{
    /// <summary>
    /// 服务器记录，KaMiDa.GetServer 取 Id 最大的一条
    /// </summary>
    internal class D24 : IId
    {
        public Guid Id { get; set; } = NewId.NextGuid();
    }
}
