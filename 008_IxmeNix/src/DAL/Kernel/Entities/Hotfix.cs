/*
 * Database row for one hotfix, keyed by ID, with a Done flag.
 */
using IxmeNix.Kernel.WebAPI.V2;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace IxmeNix.DAL.Kernel.Entities
{
    public class Hotfix
    {
        [Key]
        public int ID { get; set; }
        public bool Done { get; set; }

        /// <summary>
        /// Two hotfixes are equal when their IDs match; Done is ignored.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj is not Hotfix hotfix) return false;
            return ID == hotfix.ID;
        }
    }
}
