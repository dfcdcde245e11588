/*
 * Turns raw header text, or a ready list of name-value pairs, into the header list that HttpParam
 * reads when it is built.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace DalsaVel
{
    /// <summary>
    /// 请求头信息
    /// </summary>
    public class RequestHeader
    {
        /// <summary>
        /// 从请求头文本中解析 每行一个 名称:值
        /// </summary>
        /// <param name="headers"></param>
        public RequestHeader(string headers)
        {
            var list = new List<KeyValuePair<string, string>>();

            var lines = headers.Split(new char[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries).ToList();
            foreach (var line in lines)
            {
                if (string.IsNullOrWhiteSpace(line))
                {
                    continue;
                }

                // Each line is cut at its first colon, so Host: a.com:8080 gives Host and
                // a.com:8080; lines with no colon, or with a blank name or value, are skipped, and
                // both parts are trimmed.
                var index = line.IndexOf(":", StringComparison.OrdinalIgnoreCase);
                if (index <= -1)
                {
                    continue;
                }

                var key = line.Substring(0, index);
                var value = line.Substring(index + 1, line.Length - index - 1);
                if (!string.IsNullOrWhiteSpace(key) && !string.IsNullOrWhiteSpace(value))
                {
                    list.Add(new KeyValuePair<string, string>(key.Trim(), value.Trim()));
                }
            }

            // Headers stays null when no line parsed, which HttpParam treats like an empty list.
            if (list.Count > 0)
            {
                Headers = list;
            }
        }

        /// <summary>
        /// The list is stored as given, without copying, and null is kept.
        /// </summary>
        public RequestHeader(List<KeyValuePair<string, string>> headers)
        {
            Headers = headers;
        }

        /// <summary>
        /// 请求头集合
        /// </summary>
        public List<KeyValuePair<string, string>> Headers { get; }
    }
}
