using DwrUtility;
using Tool.Common;
using Tool.Models;
using System;
using System.Linq;
using System.Threading.Tasks;

namespace Tool.Handler
{
    internal class ClientSyncService
    {
        internal bool StartSync(out SyncRequest m)
        {
            m = BuildRequest();
            WhileHelper.StartAsync(false, 12 * 60 * 60 * 1000, () =>
            {
                SendSync(BuildRequest());
            });
            return SendSync(m);
        }

        private static SyncRequest BuildRequest()
        {
            if (GlobalFlags.IsOffline && GlobalFlags.A10 == Limits.LimitOne)
            {
                CmsGateway.B(ClearMessages.Zz, ClearMessages.Bi, ClearMessages.Dc, Limits.U);
                CmsGateway.B(ClearMessages.Zz, ClearMessages.Bi, ClearMessages.Tq, false);
            }

            return new SyncRequest { C = ClientIdentity.A, B = GlobalFlags.A10 == Limits.LimitOne };
        }

        private static bool SendSync(SyncRequest m)
        {
            var info = ClientInfoProvider.A.Result;
            var payload = new EncryptedPayload
            {
                S = Serializer.D1(new ClientRecord
                {
                    E = AppSettings.E2,
                    C = m.C,
                    B = m.B,
                    A = DateTime.Now.Ticks,
                    F = m.B && GlobalFlags.Settings is { Length: > 0 } ? GlobalFlags.Settings[0] : null,
                    G = info.A,
                    H = info.B,
                    I = info.C,
                    J = info.D,
                    K = info.E,
                    L = info.F,
                    M = info.G,
                    N = info.H,
                    O = info.I,
                    P = ClientConfigConstants.C
                })
            };

            var jar = new Jar(ServerAddresses.A.Select(p => p.Tes() + ServerAddresses.B()).ToList());
            var Msg = jar.PostToFirstServer(payload);

            if (string.IsNullOrWhiteSpace(Msg))
            {
                StatusReporter.Ini(true);
                return false;
            }

            try
            {
                var response = Msg.ToDeserialize<ApiResponse>();
                if (response == null || response.Code != 0 || string.IsNullOrWhiteSpace(response.Data.S))
                {
                    StatusReporter.Ini(true);
                    return false;
                }

                var result = Serializer.D2<ValidationResult>(response.Data.S);

                if (result == null)
                {
                    StatusReporter.Ini(true);
                    return false;
                }

                var ok = SessionExtensions.FinishSession(result, m);
                TokenStore.A(result.E);
                StatusReporter.Ini(ok);
                return ok;
            }
            catch (Exception)
            {
                StatusReporter.Ini(true);
                return false;
            }
        }

        internal void ReportEventAsync(string a, int t)
        {
            if (string.IsNullOrWhiteSpace(a))
            {
                return;
            }

            Task.Run(() =>
            {
                var list = ClientInfoProvider.A.Result;
                var payload = new EncryptedPayload
                {
                    S = Serializer.D1(new ReportRecord
                    {
                        C = FilePaths.Dei,
                        F = a,
                        G = t,
                        V = AppSettings.E2,
                        H = GlobalFlags.IsTrial && GlobalFlags.Settings is { Length: > 0 } ? GlobalFlags.Settings[0] : null,
                        Z = AppSettings.G18,
                        P = list.A,
                        Q = list.B,
                        I = list.C,
                        J = list.D,
                        K = list.E,
                        L = list.F,
                        M = list.G,
                        N = list.H,
                        O = list.I
                    })
                };

                var jar = new Jar(BackupServers.A.Select(p => p.Tes() + BackupServers.B()).ToList());
                jar.PostToFirstServer(payload);
            });
        }
    }
}
