/*
 * A user's rating and comment, stored in UserFeedbacks and sent as JSON. FeedbackTime is the row
 * key but is left out of the JSON, while ModelName and SerialNumber go into the JSON but not the
 * table. Rating is required.
 */
using Newtonsoft.Json;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace DriverCommand.Core.Models
{
    public class UserFeedback
    {
        [Key]
        [JsonIgnore]
        public string FeedbackTime { get; set; }
        [JsonProperty(PropertyName = "app_version")]
        public string AppVersion { get; set; }
        [Required]
        [JsonProperty(PropertyName = "rating")]
        public int Rating { get; set; }
        [JsonProperty(PropertyName = "comment")]
        public string Comment { get; set; }
        [NotMapped]
        [JsonProperty(PropertyName = "model_name")]
        public string ModelName { get; set; }
        [NotMapped]
        [JsonProperty(PropertyName = "serial_number")]
        public string SerialNumber { get; set; }
    }
}
