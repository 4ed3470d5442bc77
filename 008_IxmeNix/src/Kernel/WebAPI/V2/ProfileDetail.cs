/*
 * Extends Profile with package, hash, size, link and dependency data. Package and Release_note are
 * the JSON-facing values, while PackageSafe and ReleaseNoteSafe hold the same text prefixed with
 * the profile ID and a dash for the mapped Package and ReleaseNote columns, and each setter keeps
 * its pair in step. DependancesId derives an ordered prerequisite list from Dependances through
 * DependencesGraph.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Linq;

namespace IxmeNix.Kernel.WebAPI.V2
{
    public class ProfileDetail : Profile
    {
        private string _releaseNoteLink;
        private string _releaseNoteLinkSafe;
        private string _package;
        private string _packageSafe;
        [NotMapped]
        [JsonProperty("package")]
        [Url(ErrorMessage = "Invalid URL!")]
        public string Package
        {
            get => _package;
            set
            {
                _package = value;
                if (!string.IsNullOrEmpty(_package))
                {
                    // The prefix uses ID as it is at this moment, so ID must be assigned before
                    // Package; a null or empty value leaves the previous prefixed value in place.
                    _packageSafe = string.Format("{0}-{1}", ID, _package);
                }
            }
        }
        [JsonIgnore]
        [Column("Package")]
        public string PackageSafe
        {
            get => _packageSafe;
            set
            {
                _packageSafe = value;
                if (!string.IsNullOrEmpty(_packageSafe))
                {
                    // Splits at the first dash and writes the prefix back into ID, e.g. "42-a.zip"
                    // sets ID 42 and Package "a.zip".
                    int npos = _packageSafe.IndexOf('-');
                    ID = int.Parse(_packageSafe[..npos]);
                    _package = _packageSafe[(npos + 1)..];
                }
            }
        }
        public string Md5 { get; set; }
        public string File_hash_sha256 { get; set; }
        [JsonIgnore]
        public List<int> DependancesId
        {
            get
            {
                // The graph is rebuilt from Dependances on every read.
                var mygraph = new DependencesGraph(this);
                var ret = mygraph.GetDependencesIdOrder();
                if (ret != null)
                {
                    // Stack enumeration runs top to bottom, so with 1 needing 2 and 2 needing 3
                    // this gives [3, 2, 1], then [3, 2] once this profile's own ID is removed.
                    var reverse_ret = ret.ToList();
                    reverse_ret.Remove(ID);
                    return reverse_ret;
                }
                return new List<int>();
            }
        }
        
        public string DescriptionUrl { get; set; }
        public float File_size { get; set; }
        [Url(ErrorMessage = "Invalid URL!")]
        public string Change_log { get; set; }

        [NotMapped]
        [Url(ErrorMessage = "Invalid URL!")]
        public string Release_note {
            get => _releaseNoteLink ?? "";
            set
            {
                _releaseNoteLink = value;
                if (_releaseNoteLink != null)
                {
                    // Unlike Package, an empty string still produces a prefixed value here.
                    _releaseNoteLinkSafe = string.Format("{0}-{1}", ID, _releaseNoteLink);
                }
            }
        }
        
        [Column("ReleaseNote")]
        [JsonIgnore]
        public string ReleaseNoteSafe
        {
            get => _releaseNoteLinkSafe;
            set
            {
                _releaseNoteLinkSafe = value;
                if (!string.IsNullOrEmpty(_releaseNoteLinkSafe))
                {
                    // The link is cleared first and restored only when the prefix matches the
                    // current ID, so ID must be loaded before this column or Release_note reads as
                    // empty; unlike PackageSafe, this setter never changes ID.
                    _releaseNoteLink = null;
                    int npos = _releaseNoteLinkSafe.IndexOf('-');
                    if ((npos != -1) && (int.Parse(_releaseNoteLinkSafe[..npos]) == ID))
                    {
                        _releaseNoteLink = _releaseNoteLinkSafe[(npos+1)..];
                    }
                }
            }
        }
        public static ProfileDetail GetProfiileDetail(Profile profile)
        {
            // Copies a Profile by JSON round trip; members absent from the serialized Profile keep
            // their defaults, such as an empty Dependances.
            return JsonConvert.DeserializeObject<ProfileDetail>(JsonConvert.SerializeObject(profile));
        }

        public override bool Equals(object obj)
        {
            if (obj is not ProfileDetail pd) return false;
            return base.Equals(obj) && ID == pd.ID;
        }

        /// <summary>
        /// Each Dependence links a Target_Profile to a Prerequisite_Profile; DependencesGraph
        /// follows only entries reachable from this profile's ID.
        /// </summary>
        public Collection<Dependence> Dependances { get; set; } = new Collection<Dependence>();
    }
}
