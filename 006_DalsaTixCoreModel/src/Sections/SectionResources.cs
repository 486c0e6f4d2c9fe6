/*
 * Serializable entry that pairs a resource id with a group flag and holds a
 * SectionResourcesCollection. Initialize creates that collection, and the OnDeserializing callback
 * runs Initialize again before members are read. ResourceList is therefore an empty collection
 * rather than null, both after construction and when a payload omits it.
 */
#region using

using System.Runtime.Serialization;
using System.Security.Cryptography.X509Certificates;
using System.ServiceModel;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Milestones;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Server;
using DalsaTix.Core.Model.States;
using Agility.Common.Validation;
using DalsaTix.Core.Model.Categories;
using DalsaTix.Core.Model.Forms;
using DalsaTix.Core.Model.Rules;
using DalsaTix.Core.Model.Variables;
using DalsaTix.Core.Model.Roles;
using DalsaTix.Core.Model.Scripting;
using DalsaTix.Common.Xml;
using DalsaTix.Core.Model.Reports;
using Galtarix.CEBPM.DataLayer;

#endregion

namespace DalsaTix.Core.Model.Sections
{
    [DataContract]
    public class SectionResources
    {
        #region constructors and destructors

        public SectionResources()
        {
            Initialize();
        }

        #endregion

        #region properties

        [DataMember]
        public string ResourceId { get; set; }

        /// <summary>
        /// Stored next to ResourceId; this class only carries the flag and never reads it.
        /// </summary>
        [DataMember]
        public bool IsGroupId { get; set; }

        [DataMember]
        public SectionResourcesCollection ResourceList { get; set; }

        #endregion

        #region private functions

        private void Initialize()
        {
            // Runs before deserialization too, so a payload that carries ResourceList replaces
            // this empty instance, and one that omits it leaves the empty instance in place.
            ResourceList = new SectionResourcesCollection();
        }

        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            Initialize();
        }

        #endregion
    }
}
