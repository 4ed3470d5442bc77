/*
 * Update profile from the V2 web API, with its category, model, version, target groups and three
 * advanced parameters. Setting Advanced_param1 checks it against a pattern and splits it into the
 * derived ProductCode and Command. For_groups is reduced to a Group name, which Priority parses
 * into a PackagePriority. Profiles sort by Version through CompareTo, and equality compares every
 * field including the derived ones.
 */
using Newtonsoft.Json;
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Linq;
using System.Text.RegularExpressions;
using DalneLia.CCSystem.Validator;
using System.Collections.ObjectModel;

namespace IxmeNix.Kernel.WebAPI.V2
{
    public class Profile : IComparable {
        /// <summary>
        /// Requires exactly 38 leading characters from letters, digits, braces and hyphens, then
        /// whitespace or the end, then a letter or the end; nothing after that is checked, so a
        /// command must start with a letter.
        /// </summary>
        private static readonly string _advancedParamPattern = @"^[A-Za-z0-9{}-]{38}(\s|$){1}([a-zA-Z]|$)";
        private string _advancedParam1;

        /// <summary>
        /// Written first in JSON, so that a copy made through JSON (ProfileDetail.GetProfiileDetail)
        /// has its ID before the package and release note are prefixed with it.
        /// </summary>
        [Key]
        [JsonProperty(Order = -2)]
        public int ID { get; set; }

        [Required]
        public int Category { get; set; }

        /// <summary>
        /// Category 58, the QueryType.Hotfix value, marks a hotfix.
        /// </summary>
        [JsonIgnore]
        public bool IsHotfix { get => (QueryType)Category == QueryType.Hotfix; }

        [Required]
        public string Model { get; set; }

        [Required]
        public string Version { get; set; }

        [Required]
        public string Brand { get; set; }
        public string Parameters { get; set; }
        public string Advanced_param1
        {
            get => _advancedParam1;
            // The stored value is what the validator returns; the first space splits it, so 38
            // characters plus " install /q" give that 38-character ProductCode and Command
            // "install /q", while a value with no space is all ProductCode with an empty Command.
            set
            {
                _advancedParam1 = ArgumentValidator.NotNullOrEmpty(value, nameof(Advanced_param1));
                if (!Regex.IsMatch(_advancedParam1, _advancedParamPattern))
                {
                    throw new ArgumentException($"Invalid Advanced_param1 [{_advancedParam1}]. Can not match [{_advancedParamPattern}]");
                }
                int npos = _advancedParam1.IndexOf(" ");
                if(npos == -1)
                {
                    ProductCode = _advancedParam1;
                    Command = "";
                }
                else
                {
                    ProductCode = _advancedParam1.Substring(0, npos);
                    Command = _advancedParam1.Substring(npos + 1);
                }
            }
        }
        public string Advanced_param2 { get; set; }
        public string Advanced_param3 { get; set; }

        [Required]
        public string Modify_date { get; set; }

        [Required]
        public Collection<string> For_groups{ get; set; }

        public string Group
        {
            get
            {
                // Starts at None; BetaUser raises it to Critical, but any priority name present in
                // For_groups wins, tried from Critical to Service, so ["BetaUser", "Lowest"] gives
                // Lowest and a null list gives None.
                string group = PackagePriority.None.ToString();
                if (For_groups?.Contains("BetaUser") == true)
                {
                    group = PackagePriority.Critical.ToString();
                }
                foreach(var p in Enum.GetNames(typeof(PackagePriority)))
                {
                    if (For_groups?.Contains(p) == true)
                    {
                        group = p;
                        break;
                    }
                }
                return group;
            }
        }
        [JsonIgnore]
        public PackagePriority Priority
        {
            // Recomputed from Group on every read, so it follows later changes to For_groups.
            get
            {
                bool isExist = Enum.TryParse(Group, out PackagePriority packagePriority);
                if (isExist == false)
                {
                    throw new ArgumentException("Does not define the priority: " + Group);
                }
                return packagePriority;
            }
        }
        /// <summary>
        /// Set only by the Advanced_param1 setter and neither serialized nor stored, so both stay
        /// null until that setter runs.
        /// </summary>
        [JsonIgnore]
        [NotMapped]
        public string ProductCode { get; private set; }

        [JsonIgnore]
        [NotMapped]
        public string Command { get; private set; }

        /// <summary>
        /// Positive when this profile's version is newer than obj's, so an ascending sort lists the
        /// oldest first; System.Version compares numerically, so 1.10.0 is newer than 1.2.0. A null
        /// or non-Profile obj, or a version string Version cannot parse, throws.
        /// </summary>
        public int CompareTo(object obj)
        {
            Version oldVer = new((obj as Profile).Version);
            Version newVer = new(Version);
            return newVer.CompareTo(oldVer);
        }

        public override string ToString()
        {
            return $"[{Model}] version [{Version}]";
        }

        /// <summary>
        /// For_groups is compared only through Group and Priority, so profiles with different group
        /// lists but the same derived priority are equal.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj is not Profile profile) return false;

            return _advancedParam1 == profile._advancedParam1
                && ID == profile.ID
                && Category == profile.Category
                && Model == profile.Model
                && Version == profile.Version
                && Brand == profile.Brand
                && Parameters == profile.Parameters
                && Advanced_param1 == profile.Advanced_param1
                && Advanced_param2 == profile.Advanced_param2
                && Advanced_param3 == profile.Advanced_param3
                && Modify_date == profile.Modify_date
                && Group == profile.Group
                && Priority == profile.Priority
                && ProductCode == profile.ProductCode
                && Command == profile.Command;
        }
    }
}
