/*
 * Holds proxy host, port and credentials as plain strings; Port is text, so readers must parse it
 * themselves.
 */
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using Tool.Common;
using Tool.MainForm;
using Tool.Handler;

namespace Tool.MainForm
{
    internal class ProxySettings
    {
        public string Host { get; set; }//协议
        public string Port { get; set; }//端口
        public string UserName { get; set; }//账户
        public string Password { get; set; }//密码

    }
}
