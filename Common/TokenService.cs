/*
 * Signs and reads tokens through JwtTokenHelper with one key per storage path: the MD5 of
 * UrlHelper.StoragePath, computed once.
 */
using DwrUtility;

namespace Tool.Common
{
    internal class TokenService
    {
        private static readonly string Key = UrlHelper.StoragePath.ToMd5();

        internal static string GetToken(object model) => JwtTokenHelper.GetToken(model, Key);

        internal static T GetModel<T>(string token) => JwtTokenHelper.GetModel<T>(token, Key);
    }
}
