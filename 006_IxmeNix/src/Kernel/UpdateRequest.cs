/*
 * Carries the identity of one installed product for an update lookup: product code, name, version,
 * publisher, install location and install date, plus the request type. String fields start as
 * empty strings rather than null, and two requests are equal only when all seven values match
 * exactly.
 */
using IxmeNix.Parameter;

namespace IxmeNix.Kernel
{
    public class UpdateRequest
    {
        public string ProductCode { get; set; } = "";
        public string SoftwareName { get; set; } = "";
        public string CurrentVersion { get; set; } = "";
        public string Publisher { get; set; } = "";
        public string InstallLocation { get; set; } = "";
        public string InstallDate { get; set; } = "";

        public UpdateRequest()
        {
        }
        public AppRequestType RequestType { get; set; }

        public override bool Equals(object obj)
        {
            return obj is UpdateRequest request &&
                   ProductCode == request.ProductCode &&
                   SoftwareName == request.SoftwareName &&
                   CurrentVersion == request.CurrentVersion &&
                   Publisher == request.Publisher &&
                   InstallLocation == request.InstallLocation &&
                   InstallDate == request.InstallDate &&
                   RequestType == request.RequestType;
        }
    }
}
