using System;
using System.Linq;
using JWT;
using JWT.Serializers;

namespace Tool.Parse
{
    /// <summary>
    /// 授权令牌内容的序列化：JSON 文字的每个字符按构造时给出的数（由机器码算出）移位，
    /// 所以令牌只在发给的机器上能读出。
    /// </summary>
    internal class Fg : IJsonSerializer
    {
        private readonly int shift;

        private readonly JsonNetSerializer json = new JsonNetSerializer();

        internal Fg(int shift)
        {
            this.shift = shift;
        }

        public string Serialize(object obj)
        {
            return Move(json.Serialize(obj), shift);
        }

        public object Deserialize(Type type, string text)
        {
            // Reverses Serialize by moving every character back by the same amount.
            return json.Deserialize(type, Move(text, -shift));
        }

        private static string Move(string s, int n)
        {
            // The char cast wraps modulo 65536, so moving by n and then by -n gives back the
            // original text for any n.
            return s == null ? null : new string(s.Select(c => (char)(c + n)).ToArray());
        }
    }
}
