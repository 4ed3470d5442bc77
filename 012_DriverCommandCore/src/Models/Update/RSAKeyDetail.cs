/*
 * A table row keyed by ID that holds two key strings and a key version label.
 */
using System.ComponentModel.DataAnnotations;

namespace DriverCommand.Core.Models.Update
{
    public class RSAKeyDetail
    {
        [Key]
        public int ID { get; set; }

        public string ProgramDataMachineKey { get; set; }

        public string AppDataMachineKey { get; set; }

        public string KeyVersion { get; set; }
    }
}
