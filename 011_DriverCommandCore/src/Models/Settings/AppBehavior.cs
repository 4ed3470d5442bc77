/*
 * Holds app behaviour read from JSON (a single pause flag), with value equality on that flag and a
 * JSON string form.
 */
using Newtonsoft.Json;

namespace DriverCommand.Core.Models.Settings
{
    public class AppBehavior
    {
        [JsonProperty(PropertyName = "is_pause_disabled")]
        public bool IsPauseDisabled { get; set; }

        public override bool Equals(object obj)
        {
            // An exact type match is required, so an instance of a subclass never equals an
            // AppBehavior.
            if (obj == null || GetType() != obj.GetType())
            {
                return false;
            }
            var that = (AppBehavior)obj;
            return IsPauseDisabled == that.IsPauseDisabled;
        }

        public override string ToString()
        {
            return JsonConvert.SerializeObject(this);
        }
    }
}
