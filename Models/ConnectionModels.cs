/*
 * Four plain property holders for connection data: a proxy switch with host and address, a named
 * server with protocol and port, a user name and password pair, and a login outcome with its token
 * and notice text.
 */
using System;

namespace Tool.Models
{
    class ProxyConfig
    {
        public Boolean IsEnabled { get; set; }

        public string Host { get; set; }

        public string Address { get; set; }
    }

    class ServerInfo
    {
        public string Name { get; set; }

        public string Address { get; set; }

        public string Protocol { get; set; }

        public int Port { get; set; }
    }

    class Credentials
    {
        public string UserName { get; set; }

        public string Password { get; set; }
    }

    class LoginResult
    {
        public Boolean IsSuccess { get; set; }

        public string Token { get; set; }

        public string Notice { get; set; }
    }
}
