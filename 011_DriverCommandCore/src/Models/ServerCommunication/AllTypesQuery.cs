/*
 * Plain data holder: an OS and model string plus settable arrays of categories and severities.
 */
namespace DriverCommand.Core.Models.ServerCommunication
{
    public class AllTypesQuery
    {
        public string os { get; set; }
        public string model { get; set; }
        public string[] category { get; set; }
        public string[] Severity_in { get; set; }
        public AllTypesQuery() { }
    }
}
