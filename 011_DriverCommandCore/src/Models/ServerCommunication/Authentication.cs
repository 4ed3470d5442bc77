/*
 * Two credential shapes. Authentication holds a username and password set through its constructor.
 * AuthenticationResponse holds refresh and access strings and has a parameterless constructor.
 */
namespace DriverCommand.Core.Models.ServerCommunication
{
    public class Authentication
    {
        public Authentication(string username, string password)
        {
            this.username = username;
            this.password = password;
        }

        public string username { get; set; }
        public string password { get; set; }
    }

    public class AuthenticationResponse
    {
        public string refresh { get; set; }
        public string access { get; set; }
        
        public AuthenticationResponse() { }
    }
}
