/*
 * Holds one driver package as received from the server and cached locally, and derives its name,
 * version, serial number and hash from the file name in Link. Assigning Link runs
 * ParsingAttributes, which fills the NotMapped properties. InstallBatchFilePath then combines
 * those values with the stored category, vendor and install command. Instances sort by severity,
 * category name and English name, and are equal when their Id matches.
 */
using DriverCommand.Core.Kernel.Enumeration;
using NLog;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;

namespace DriverCommand.Core.Models
{
    #region Detail Response
    public class DriverDetailResponse : IComparable<DriverDetailResponse>
    {
        #region Public_Properties
        public int Id { get; set; }
        public string Vendor { get; set; }

        public DriverSeverity Severity { get; set; }
        public string Name_eng { get; set; }
        public string Name_chs { get; set; }
        public string Name_cht { get; set; }
        public string Install_command { get; set; }
        public string Reg_key { get; set; }
        private string _link;

        /// <summary>
        /// Format: {DriverName}_{Version}_{SerialNumber}_{Sha-256b}.{ZIP or EXE}
        /// </summary>
        public string Link
        {
            get
            {
                return _link;
            }
            // Every assignment reparses the link. On a parse failure the link is replaced with an
            // empty string, and derived properties may keep values from an earlier link.
            set
            {
                _link = value;
                ParsingAttributes();
            }
        }

        public DriverCategory Category { get; set; }
        public int Size { get; set; }
        public string Internal_category { get; set; }
        public List<string> Inf { get; set; }
        public MechanismCategory Mechanism { get; set; }
        /// <summary>
        /// Starts as an empty dictionary, not null.
        /// </summary>
        public Dictionary<string, List<string>> Hw_id { get; set; } = new();

        [NotMapped]
        public string FileName { get; private set; }
        [NotMapped]
        public string SHA56 { get; private set; }
        [NotMapped]
        public string Version { get; private set; }
        [NotMapped]
        public int SubVersion { get; private set; }
        [NotMapped]
        public string SerialNumber { get; private set; }
        [NotMapped]
        public string DriverName { get; private set; }
        [NotMapped]
        public string PackageName { get; private set; }
        /// <summary>
        /// Example: Internal_category "Audio", Vendor "VendorA", FileName "Audio_V1.2Sub3_SN01" and
        /// Install_command "install.bat" give Audio\VendorA\Audio_V1.2Sub3_SN01\install.bat on
        /// Windows. Path.Combine throws if any part is null.
        /// </summary>
        [NotMapped]
        public string InstallBatchFilePath { get { return System.IO.Path.Combine(Internal_category, Vendor, FileName, Install_command); } }
        #endregion

        /// <summary>
        /// Orders by Severity value first, then by the category's enum name as text, then by
        /// Name_eng. Both text steps use culture-sensitive string.CompareTo.
        /// </summary>
        public int CompareTo(DriverDetailResponse other)
        {
            int result = Severity.CompareTo(other.Severity);
            if (result == 0)
            {
                result = Category.ToString().CompareTo(other.Category.ToString());
                if (result != 0)
                    return result;
                return Name_eng.CompareTo(other.Name_eng);
            }
            return result;
        }

        public override string ToString()
        {
            return DriverName;
        }

        public override bool Equals(object obj)
        {
            // Identity is the server Id alone, so two responses with different links but the same
            // Id are equal.
            return (obj is DriverDetailResponse response) && Id == response.Id;
        }

        /// <summary>
        /// Overwrites the Version parsed from Link. A later Link assignment parses it again.
        /// </summary>
        public void SetAttribute(string ver)
        {
            Version = ver;
        }

        #region Private_Method
        /// <summary>
        /// Expects {DriverName}_V{Version}[Sub{n}]_{Serial}_{hash}. Example:
        /// "Audio_V1.2Sub3_SN01_ab12.zip" gives PackageName "Audio_V1.2Sub3_SN01_ab12", SHA56
        /// "ab12", FileName "Audio_V1.2Sub3_SN01", SerialNumber "SN01", DriverName "Audio", Version
        /// "1.2" and SubVersion 3. Without "Sub", the whole tail is Version and SubVersion is 0.
        /// </summary>
        private void ParsingAttributes()
        {
            try
            {
                // Links containing bios_exe carry only a name and a hash: "X_Y_ab12" gives SHA56
                // "ab12", FileName and DriverName "X_Y", and Version "0". SerialNumber and
                // SubVersion keep whatever values they had.
                if (_link.Contains("bios_exe"))
                {
                    PackageName = System.IO.Path.GetFileNameWithoutExtension(_link);
                    var index = PackageName.LastIndexOf("_");
                    SHA56 = PackageName[(index + 1)..];
                    FileName = PackageName[0..index];
                    DriverName = FileName;
                    Version = "0";
                }
                else
                {
                    PackageName = System.IO.Path.GetFileNameWithoutExtension(_link);
                    var index = PackageName.LastIndexOf("_");
                    SHA56 = PackageName[(index + 1)..];
                    FileName = PackageName[0..index];
                    SerialNumber = FileName[(FileName.LastIndexOf('_') + 1)..];
                    var temp = FileName[0..FileName.LastIndexOf('_')];
                    // The last "_V" separates the name from the version, so a driver name may
                    // itself contain underscores.
                    var lastV = temp.LastIndexOf("_V");
                    DriverName = temp[0..lastV];
                    var temp1 = temp[(lastV + 2)..];
                    if (temp1.Contains("Sub"))
                    {
                        Version = temp1.Split("Sub")[0];
                        SubVersion = int.Parse(temp1.Split("Sub")[1]);
                    }
                    else
                    {
                        Version = temp1;
                        SubVersion = 0;
                    }
                }
            }
            catch (Exception ex)
            {
                // A null link, a name without "_" or "_V", or a non-numeric Sub part throws inside
                // the try. Properties assigned before the failure keep their values, and the link
                // is cleared to an empty string.
                _logger.Error(ex, "Cannot parse driver information correctly.");
                _link = "";
            }
        }
        #endregion        

        private static readonly ILogger _logger = LogManager.GetCurrentClassLogger();
    }
    #endregion
}
