using System.Collections.Generic;
using Newtonsoft.Json;

namespace IxmeNix.Kernel.WebAPI.V2
{
    public class DescriptionRequest
    {
        public string LC { get; set; } = "";

        public List<int> softwares { get; set; }

        public override bool Equals(object obj)
        {
            // The software lists compare by reference, so two requests with equal ids in separate
            // lists are not equal.
            return obj is DescriptionRequest request &&
                   LC == request.LC &&
                   EqualityComparer<List<int>>.Default.Equals(softwares, request.softwares);
        }
    }

    public class QueryFlags
    {
        /// <summary>
        /// To avoid redundancy or retundant usage of data transfer if all properties are returned,
        /// to bring much more effecitive way to get data, we can use this flag to indicate if Detail 
        /// should be returned.
        /// 
        /// If Detail (=True), then API will response all properties of a profile, i.e. following 
        /// comparsion will return True:
        ///     var accessSnapshot = Profile.Read(XXX);
        ///     var profileDetail = Profile.Read(XXX, {Detail: True})
        ///     
        ///     Assert.Equal (accessSnapshot, profileDetail);
        ///     
        /// Otherwise (Detail=False), API endpoint returns partial perperties of profile.
        /// 
        /// </summary>
        [JsonProperty(PropertyName = "detail")]
        public bool Detail { get; set; }

        /// <summary>
        /// To avoid redundancy or retundant usage of data transfer, to bring much more effecitive 
        /// way to get data, we can use this flag to indicate if to get latest data based on outer
        /// specific condition or all data and be sorted as who uploaded firstly and latest later.
        /// 
        /// (Latest = True) indicates only latest software matched will be returned. First condition 
        /// is on productcode which is buildin, eg. productcode=AAA AND group = XXX AND release_date>XXX
        /// if group condition is defined outer (Latest = False) will return all software in sort by earliest later
        /// </summary>
        [JsonProperty(PropertyName = "latest")]
        public bool Latest { get; set; } = true;
    }
}
