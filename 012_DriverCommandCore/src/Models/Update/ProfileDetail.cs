/*
 * Extends a server Profile with its package link, hashes, size, change log, release note and
 * prerequisite list. DependancesId turns the prerequisite list into an ordered list of other
 * profile IDs through DependencesGraph. The release note is stored as "{ID}-{link}" in the
 * ReleaseNote column and restored only when that prefix matches this profile's ID.
 */
using IxmeNix.Kernel.WebAPI.V2;
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Linq;

namespace DriverCommand.Core.Models.Update
{
    public class ProfileDetail : Profile
    {
        /// <summary>
        /// Starts empty, so a profile with no prerequisites builds a graph with no edges.
        /// </summary>
        public Collection<Dependence> Dependances { get; set; } = new();

        private string _releaseNoteLink;
        private string _releaseNoteLinkSafe;

        private string _package;
        private string _packageSafe;
        [JsonProperty("package")]
        [Url(ErrorMessage = "Invalid URL!")]
        public string Package { get=>_package;
            set
            {
                _package = value;
            }
        }
        public string Md5 { get; set; }
        public string File_hash_sha256 { get; set; }
        [JsonIgnore]
        public List<int> DependancesId
        {
            // Rebuilds the graph on every read. A Stack enumerates from the top down, so the list
            // follows pop order. The profile's own ID is removed, and a null result gives an empty
            // list.
            get
            {
                var graph = new DependencesGraph(this);
                var result = graph.GetDependencesIdOrder();
                if (result != null)
                {
                    var l = result.ToList();
                    l.Remove(ID);
                    return l;
                }
                else
                    return new List<int>();
            }
        }
        public string DescriptionUrl { get; set; }
        public float File_size { get; set; }
        [Url(ErrorMessage = "Invalid URL!")]
        public string Change_log { get; set; }
        [NotMapped]
        [Url(ErrorMessage = "Invalid URL!")]
        public string Release_note
        {
            // Never returns null: an unset note reads as an empty string.
            get => _releaseNoteLink ?? "";
            set
            {
                // Setting a non-null note also rebuilds the stored form from the ID at that
                // moment, so ID 42 and note "notes" give "42-notes". Setting null leaves the
                // stored form unchanged.
                _releaseNoteLink = value;
                if (_releaseNoteLink != null)
                {
                    _releaseNoteLinkSafe = $"{ID}-{_releaseNoteLink}";
                }                
            }
        }

        [JsonIgnore]
        [Column("ReleaseNote")]
        public string ReleaseNoteSafe
        {
            get => _releaseNoteLinkSafe;
            // ID must be set first, since the prefix is checked against it. Loading "42-notes"
            // into profile 42 restores "notes", while "7-notes" leaves Release_note empty. A
            // non-numeric prefix before the first '-' makes int.Parse throw.
            set
            {
                _releaseNoteLinkSafe = value;
                if(!string.IsNullOrEmpty(_releaseNoteLinkSafe))
                {
                    _releaseNoteLink = null;
                    var index = _releaseNoteLinkSafe.IndexOf('-');
                    if (index != -1 && int.Parse(_releaseNoteLinkSafe[0..index]) == ID)
                    {
                        _releaseNoteLink = _releaseNoteLinkSafe[(index+1)..];
                    }
                }
            }
        }

        /// <summary>
        /// Copies a Profile into a ProfileDetail by serializing it and reading the JSON back, so
        /// only properties that survive that round trip are carried over.
        /// </summary>
        public static ProfileDetail GetProfiileDetail(Profile profile)
        {
            return JsonConvert.DeserializeObject<ProfileDetail>(JsonConvert.SerializeObject(profile));
        }

        /// <summary>
        /// Requires both the base Profile equality and the same ID.
        /// </summary>
        public override bool Equals(object obj)
        {
            return (obj is ProfileDetail pd) && base.Equals(obj) && ID == pd.ID;
        }
    }
}
