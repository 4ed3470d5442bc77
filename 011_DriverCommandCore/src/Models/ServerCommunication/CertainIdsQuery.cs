/*
 * Data holder pairing an array of integer ids with an OS string.
 */
namespace DriverCommand.Core.Models.ServerCommunication
{
    public class CertainIdsQuery
    {
        public int[] ids { get; set; }
        public string os { get; set; }
        public CertainIdsQuery() { }
    }
}
