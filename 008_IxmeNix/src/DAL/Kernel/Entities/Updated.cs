/*
 * Database row for one product's update state, keyed by ProductCode, linking through LastId to a
 * ProfileDetail and holding that update's version, date and UpdateStatus.
 */
using IxmeNix.Kernel;
using IxmeNix.Kernel.WebAPI.V2;
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace IxmeNix.DAL.Kernel.Entities
{
    public class Updated
    {
        [Key]
        public string ProductCode { get; set; }
        [Required]
        public string ModelName { get; set; }
        [Required]
        public int LastId { get; set; }

        [ForeignKey("LastId")]
        public ProfileDetail Profile { get; set; }
       
        [Required]
        public string LastUpdateVersion { get; set; }
        [Required]
        public DateTime LastUpdateDate { get; set; }
        [Required]
        public UpdateStatus Status { get; set; }

        /// <summary>
        /// Equality uses only ProductCode, the key, so two records for the same product match
        /// whatever their status or version.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj is not Updated update) return false;
            return ProductCode == update.ProductCode;
        }
    }
}
