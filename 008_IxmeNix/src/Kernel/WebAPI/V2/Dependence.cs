/*
 * One dependency edge: profile Target_Profile requires Prerequisite_Profile; DependencesGraph
 * reads only these two IDs.
 */
using Newtonsoft.Json;
using System.ComponentModel.DataAnnotations.Schema;

namespace IxmeNix.Kernel.WebAPI.V2
{
    public class Dependence
    {
        public int Target_Profile { get; set; }
        public string Relation_Operator { get; set; }
        public int Prerequisite_Profile { get; set; }
    }
}
