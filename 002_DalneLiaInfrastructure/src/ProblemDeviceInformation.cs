/*
 * Mutable record describing a device by instance ID, description, status and problem code.
 */
namespace DalneLia.Infrastructure
{
    public class ProblemDeviceInformation
    {
        public ProblemDeviceInformation()
        {
            InstanceID = string.Empty;
            Description = string.Empty;
            Status = string.Empty;
            // The parameterless form yields empty strings for every field except ProblemCode,
            // which is set to "No Problem".
            ProblemCode = "No Problem";
        }

        public ProblemDeviceInformation(string instanceID, string description, string status, string problemCode)
        {
            InstanceID = instanceID;
            Description = description;
            Status = status;
            ProblemCode = problemCode;
        }

        public string InstanceID { get; set; }
        public string Description { get; set; }
        public string Status { get; set; }
        public string ProblemCode { get; set; }

    }
}
