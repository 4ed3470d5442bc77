/*
 * Carries the name and field that form a device-icon request path.
 */
namespace DriverCommand.Core.Models.ServerCommunication
{
    public class IconQuery
    {
        public string field { get; set; }
        public string name { get; set; }
    }
}
