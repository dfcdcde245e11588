using System;
using System.Text;

namespace Tool.Common
{
    /// <summary>
    /// 生成随机文件名：小写字母和数字，长度由构造时给定；长度不大于 0 时没有名字（null）。
    /// </summary>
    internal class RandomBiz
    {
        private const string Chars = "abcdefghijklmnopqrstuvwxyz0123456789";

        private static readonly Random Rd = new Random();

        private int Length { get; }

        internal RandomBiz(int length)
        {
            Length = length;
        }

        internal string GetNew()
        {
            // A length of zero or less yields null, not an empty string.
            if (Length <= 0) return null;
            var sb = new StringBuilder(Length);
            // The shared Random is not thread-safe, so concurrent calls must take this lock.
            lock (Rd)
            {
                for (int i = 0; i < Length; i++) sb.Append(Chars[Rd.Next(Chars.Length)]);
            }
            return sb.ToString();
        }
    }
}
