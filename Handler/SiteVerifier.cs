using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Tool.Common;
using Tool.DataAccess;
using Tool.Models;
using Tool.Service;

namespace Tool.Handler
{
    internal class SiteVerifier
    {
        private static Regex Reg { get; } = new Regex(VerifyConstants.A2());
        private static string Start => VerifyConstants.A1();
        /// <summary>
        /// Returns an empty string on any failed check, or the success text after the licence files
        /// are written; callers see no reason for a failure.
        /// </summary>
        internal string ValidateToken(string a)
        {
            if (string.IsNullOrWhiteSpace(a))
                return "";
            var l = VerifyIndexes.A1();
            // Length and suffix are checked before Substring, so the slice below cannot run past
            // the end of a short code.
            if (a.Length < l[Limits.U] || !a.EndsWith(Start))
                return "";
            var b = a.Substring(l[Limits.E], l[Limits.IndexSecond]);
            if (!Reg.IsMatch(b))
                return "";
            if (!RequestLicense(a))
                return "";
            return LocalizedText.BuildFirstText();
        }
        private bool RequestLicense(string a)
        {
            var s = FilePaths.Dei;
            var b4 = new SignRequest { A = s, B = a, C = AppSettings.E2 };
            var x2 = new EncryptedPayload
            {
                S = Serializer.D1(b4)
            };
            // The request goes to every configured base address joined with the same path;
            // ApiClient decides which one answers.
            var d3 = new ApiClient(ApiEndpoints.GetB3.Select(p => p.Tes() + ApiEndpoints.GetC1()).ToList()).Paa(x2);
            if (string.IsNullOrWhiteSpace(d3))
            {
                return false;
            }
            try
            {
                var r5 = d3.ToDeserialize<ApiResponse>();
                if (r5 == null || r5.Code != 0 || string.IsNullOrWhiteSpace(r5.Data?.S)) return false;
                var sm = Serializer.D2<SignedReply>(r5.Data.S);
                // Fewer than ten values is treated as invalid, which also keeps the Kvs[Limits.U]
                // index below in range when U is under ten.
                if (string.IsNullOrWhiteSpace(sm.Pw) || sm.Kvs == null || sm.Kvs.Count < 10) return false;
                b4.D = sm.Kvs[Limits.U];
                var x3 = new EncryptedPayload { S = Serializer.D1(b4) };
                var a3 = new ApiClient(ApiEndpoints.GetB3.Select(p => p.Tes() + ApiEndpoints.GetC2()).ToList()).Ga(x3);
                if (a3 == null) return false;
                var dd = AppSettings.SaveRoot;
                var dm = dd + FileNames.A2();
                // Old files are deleted before writing so a failed write cannot leave a stale file
                // that passes the final existence check.
                if (File.Exists(dm))
                {
                    File.Delete(dm);
                }

                File.WriteAllBytes(dm, a3);
                var ds = dd + FileNames.A1();
                if (File.Exists(ds))
                {
                    File.Delete(ds);
                }

                var b5 = sm.Kvs.ToSerialize();
                new ArchiveWriter().Prs(b5, ds, sm.Pw, FileNames.A3());

                // Success needs both files to exist afterwards; any exception, including from
                // deserializing, returns false.
                return File.Exists(dm) && File.Exists(ds);
            }
            catch (Exception)
            {
                return false;
            }
        }
        /// <summary>
        /// Only N1 and N2 are reset to the defaults of a new SiteSettings; other fields are
        /// kept, and nothing is created if no record exists.
        /// </summary>
        internal static void ResetSettings()
        {
            var a = new SettingsStore<SiteSettings>();
            var m = a.Get();
            if (m == null)
                return;
            var n = new SiteSettings(true);
            m.N1 = n.N1;
            m.N2 = n.N2;
            a.Upone(m);
        }
    }
}
