using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using Tool.Common;
using Tool.Models;

namespace Tool.Handler
{
    #region 服务器地址

    /// <summary>
    /// 注册服务器。地址来自程序设置 ServerUrl（App.config），路径接在其后：
    /// GetC1 为注册码验证，GetC2 为下载授权文件；日志（MiscTexts.LogUploadPath）和上传（AppConstants.Ip）也用这些地址。
    /// </summary>
    internal static class ApiEndpoints
    {
        /// <summary>
        /// 设置中的服务器地址，以 "/" 结尾；没有设置时为空。第一次用到时读取（Mono 上发出带长查询参数的
        /// 请求后 ConfigurationManager.AppSettings 会变空，所以不再重读）。
        /// </summary>
        internal static string Base => LazyBase.Value;

        private static readonly Lazy<string> LazyBase = new Lazy<string>(() =>
        {
            var u = WebResourceHelper.GetConfigValue("ServerUrl").Trim();
            return u.Length == 0 ? "" : u.TrimEnd('/') + "/";
        });

        /// <summary>
        /// Every read builds a new list, so a caller that changes it affects no other caller.
        /// </summary>
        internal static List<string> GetB3 => Base.Length == 0 ? new List<string>() : new List<string> { Base };

        internal static string GetC1() => "/api/verify";

        internal static string GetC2() => "/api/license";
    }

    /// <summary>
    /// 客户端同步服务器（每 12 小时一次）。
    /// </summary>
    internal static class ServerAddresses
    {
        /// <summary>
        /// This is the same list as ApiEndpoints.GetB3, so it is empty when ServerUrl is not set.
        /// </summary>
        internal static List<string> A => ApiEndpoints.GetB3;

        internal static string B() => "/api/sync";
    }

    /// <summary>
    /// 事件报告服务器（每次开始下载时）。
    /// </summary>
    internal static class BackupServers
    {
        /// <summary>
        /// This is the same list as ApiEndpoints.GetB3, so it is empty when ServerUrl is not set.
        /// </summary>
        internal static List<string> A => ApiEndpoints.GetB3;

        internal static string B() => "/api/event";
    }

    #endregion

    #region 请求与应答

    /// <summary>
    /// 发往服务器的数据：S 为 Serializer.D1 的结果。
    /// </summary>
    internal class EncryptedPayload
    {
        public string S { get; set; }
    }

    /// <summary>
    /// 服务器的应答：Code 为 0 时 Data.S 为 Serializer.D1 的结果。
    /// </summary>
    internal class ApiResponse
    {
        public int Code { get; set; }

        public string Message { get; set; }

        public EncryptedPayload Data { get; set; }
    }

    /// <summary>
    /// 同步请求：C 机器码，B 本机认为自己已授权。
    /// </summary>
    internal class SyncRequest
    {
        public bool B { get; set; }

        public string C { get; set; }
    }

    /// <summary>
    /// 同步应答：A 服务器的当前时间（Ticks），B 服务器认为已授权，D 按离线处理，E 会话时间（Ticks），
    /// F 客户端标记。
    /// </summary>
    internal class ValidationResult
    {
        /// <summary>
        /// Ticks are 100-nanosecond units, so one second is 10,000,000.
        /// </summary>
        public long A { get; set; }

        public bool B { get; set; }

        public bool D { get; set; }

        public long E { get; set; }

        public string F { get; set; }
    }

    /// <summary>
    /// 同步时发送的客户端信息（随日志上传的 LogRecord 也是它）：A 时间（Ticks），B 已授权，C 机器码，E 版本，F 授权设置的第一项，
    /// G-O 本机信息（ClientInfo），P 客户端标记。
    /// </summary>
    internal class ClientRecord
    {
        public long A { get; set; }

        public bool B { get; set; }

        public string C { get; set; }

        public string E { get; set; }

        public string F { get; set; }

        public string G { get; set; }

        public string H { get; set; }

        public string I { get; set; }

        public string J { get; set; }

        public string K { get; set; }

        public string L { get; set; }

        public string M { get; set; }

        public string N { get; set; }

        public string O { get; set; }

        public string P { get; set; }
    }

    /// <summary>
    /// 事件报告：C 机器码，F 起始网址，G 下载模式，V 版本，H 授权设置的第一项，Z 客户端标记，
    /// P、Q、I-O 本机信息（ClientInfo A-I）。
    /// </summary>
    internal class ReportRecord
    {
        public string C { get; set; }

        public string F { get; set; }

        public int G { get; set; }

        public string V { get; set; }

        public string H { get; set; }

        public string Z { get; set; }

        public string P { get; set; }

        public string Q { get; set; }

        public string I { get; set; }

        public string J { get; set; }

        public string K { get; set; }

        public string L { get; set; }

        public string M { get; set; }

        public string N { get; set; }

        public string O { get; set; }
    }

    /// <summary>
    /// 注册请求：A 机器码，B 注册码，C 版本，D 第一次应答中选出的值（第二次请求时）。
    /// </summary>
    internal class SignRequest
    {
        public string A { get; set; }

        public string B { get; set; }

        public string C { get; set; }

        public string D { get; set; }
    }

    /// <summary>
    /// 注册应答：Pw 授权设置库的密码，Kvs 授权设置（至少 10 项）。
    /// </summary>
    internal class SignedReply
    {
        public string Pw { get; set; }

        public List<string> Kvs { get; set; }
    }

    /// <summary>
    /// 离线注册码中的内容：Id 为机器码。
    /// </summary>
    internal class Tkm
    {
        public string Id { get; set; }
    }

    /// <summary>
    /// 会话记录（Setting/Session.db）：A 会话时间（Ticks）。
    /// </summary>
    internal class Snm
    {
        public int Id { get; set; }

        public long A { get; set; }
    }

    /// <summary>
    /// 已保存的账号（Setting/Account.db，Id 为 1）：Value 为加密的账号 Id，Aid 为账号 Id。
    /// </summary>
    internal class LicenseRecord
    {
        public int Id { get; set; }

        public string Value { get; set; }

        public Guid Aid { get; set; }
    }

    /// <summary>
    /// 与服务器交换的数据的编码：JSON 再 Base64（UTF-8）。
    /// </summary>
    internal static class Serializer
    {
        internal static string D1<T>(this T m)
        {
            var json = m.ToSerialize();
            // When serialization yields null, the result is null, not an encoded empty value.
            return json == null ? null : Convert.ToBase64String(Encoding.UTF8.GetBytes(json));
        }

        /// <summary>
        /// Null or whitespace gives default(T): null for classes, 0 or false for value types. Text
        /// that is not valid Base64 throws FormatException.
        /// </summary>
        internal static T D2<T>(this string s)
        {
            if (string.IsNullOrWhiteSpace(s))
            {
                return default(T);
            }
            return Encoding.UTF8.GetString(Convert.FromBase64String(s)).ToDeserialize<T>();
        }
    }

    #endregion

    #region 本机信息

    /// <summary>
    /// 本机信息，随同步、日志和事件报告发送：A 系统，B 机器名，C 运行时版本，D 处理器数，
    /// E 64 位系统，F 区域，G 时区，H 屏幕，I 程序目录。
    /// </summary>
    internal class ClientInfo
    {
        public string A { get; set; }

        public string B { get; set; }

        public string C { get; set; }

        public string D { get; set; }

        public string E { get; set; }

        public string F { get; set; }

        public string G { get; set; }

        public string H { get; set; }

        public string I { get; set; }
    }

    internal static class ClientInfoProvider
    {
        /// <summary>
        /// 第一次读取时在后台收集。
        /// </summary>
        internal static Task<ClientInfo> A => Lazy.Value;

        /// <summary>
        /// Collection starts on the first read of A and runs once. Later reads share the same task.
        /// </summary>
        private static readonly Lazy<Task<ClientInfo>> Lazy = new Lazy<Task<ClientInfo>>(() => Task.Run(() => Collect()));

        private static ClientInfo Collect()
        {
            string screen = "";
            // Reading the screen may fail, for example with no display. H then stays empty and the
            // other fields are still filled.
            try
            {
                var b = System.Windows.Forms.Screen.PrimaryScreen?.Bounds;
                if (b != null)
                {
                    // For example "1920x1080".
                    screen = b.Value.Width + "x" + b.Value.Height;
                }
            }
            catch (Exception)
            {
            }
            return new ClientInfo
            {
                A = OperatingSystemInfo.GetOsFullNameSafe(),
                B = Environment.MachineName,
                C = Environment.Version.ToString(),
                D = Environment.ProcessorCount.ToString(),
                E = Environment.Is64BitOperatingSystem.ToString(),
                F = System.Globalization.CultureInfo.CurrentCulture.Name,
                G = TimeZoneInfo.Local.Id,
                H = screen,
                I = AppDomain.CurrentDomain.BaseDirectory
            };
        }
    }

    /// <summary>
    /// 本机的机器码。
    /// </summary>
    internal static class ClientIdentity
    {
        internal static string A => FilePaths.Dei;
    }

    internal static class ClientConfigConstants
    {
        /// <summary>
        /// 客户端标记（同步时发送），即上次同步得到的值。
        /// </summary>
        internal static string C => AppSettings.G18;
    }

    /// <summary>
    /// 本机的机器码和保存目录。
    /// </summary>
    internal static class FilePaths
    {
        internal static string Dei => DeviceFingerprint.MachineKey;

        internal static string GetSaveDirPath() => UrlHelper.GetSaveDirPath();

        /// <summary>
        /// 链接中 # 及其后的部分。
        /// </summary>
        internal static string GetUrlFragment(string url) => UrlHelper.GetUrlFragment(url);
    }

    /// <summary>
    /// 授权文件：A1 授权设置库，A2 授权记录库（都相对数据目录），A3、A4 为其中的集合名。
    /// </summary>
    internal static class FileNames
    {
        internal static string A1() => "Setting/Config.db";

        internal static string A2() => "Setting/Key.db";

        internal static string A3() => "Config";

        internal static string A4() => "Key";
    }

    /// <summary>
    /// 本机硬件的指纹（保存在 App.config 中，变化时更新）。
    /// </summary>
    internal static class FingerprintProvider
    {
        internal static string A3() => DeviceFingerprint.DeviceHash;
    }

    /// <summary>
    /// 同步得到的会话时间。
    /// </summary>
    internal static class TokenStore
    {
        /// <summary>
        /// Only A can change this value. It stays 0 until the first value is stored.
        /// </summary>
        internal static long Value { get; private set; }

        internal static void A(long e)
        {
            Value = e;
        }
    }

    /// <summary>
    /// 同步的结果：未能同步时按离线处理。
    /// </summary>
    internal static class StatusReporter
    {
        internal static void Ini(bool offline)
        {
            GlobalFlags.IsOffline = offline;
        }
    }

    #endregion

    #region 注册码格式

    /// <summary>
    /// 注册码的格式：A1 结尾，A2 中段的字符。
    /// </summary>
    internal static class VerifyConstants
    {
        internal static string A1() => "";

        /// <summary>
        /// The anchors make the whole string match, not just a part of it.
        /// </summary>
        internal static string A2() => "^[0-9A-Za-z+/=_-]+$";
    }

    /// <summary>
    /// 注册码的长度和位置：[Limits.U] 最短长度，[Limits.E] 中段起点，[Limits.IndexSecond] 中段长度。
    /// </summary>
    internal static class VerifyIndexes
    {
        internal static int[] A1() => new[] { 0, 0, 0, 0, 0, 16, 0, 0, 16, 0 };
    }

    #endregion
}
