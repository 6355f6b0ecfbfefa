/*
 * Classifies content by category, with a list of mid-role entries and counts of pre-role and
 * post-role items.
 */
using VelbeNo.Client.Models;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace VelbeNo.Client.Models
{
    public class SmartViewsClassification
    {
        [DataMember]
        public string Category { get; set; }

        [DataMember]
        public List<MidRoleProperties> Midrole { get; set; }

        [DataMember]
        public int PreroleCount { get; set; }

        [DataMember]
        public int PostroleCount { get; set; }
    }
}
