using System.IO;
using DriverCommand.Core.Kernel.Update;

namespace DriverCommand.Core.Models.ServerCommunication
{
    public class AppQueryUrl
    {
        private string ProfilesUrl { get; } = "aura/v2/profiles/";
        private string TokenUrl { get; } = "api-token-auth/";
    
        /// <summary>
        /// The host must end with a path separator, or Path.Combine would join the segments to it
        /// without one. The server host setting (QueryUrlFactory) moves it to another machine.
        /// </summary>
        public AppQueryUrl(string host, string token)
        {
            Host = QueryUrlFactory.OnServerHost(host);
            Token = token;
        }

        public string ProfileQuerysUrl
        {
            get
            {
                // Path.Combine uses the OS separator, which is a backslash on Windows, when it has
                // to add one between host and path.
                return Path.Combine(Host, ProfilesUrl);
            }
        }
        public string TokenQueryUrl
        {
            get
            {
                return Path.Combine(Host, TokenUrl);
            }
        }
        public string Token { get; set; }
        private string Host { get; set; }
    }
}
