using System.Text;
using System.Runtime.Serialization;
using System.Xml.XPath;
using System.Data;
using System.Diagnostics.CodeAnalysis;
using DalsaTix.Common.Xml;
using DalsaTix.Core.Model.Categories;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Queries;
using DalsaTix.Core.Model.Server;

using Agility.Common;
using Agility.Common.Validation;
using DalsaTix.Core.Model.Variables;

namespace DalsaTix.Core.Model.Resources
{
    /// <summary>
    /// A resource entry for a step: either a static resource identity or, when Dynamic is set, a
    /// variable that resolves to a resource.
    /// </summary>
    [DataContract]
    public class ActivityResource
    {
        /// <summary>
        /// Gets or sets the StaticResource that is used or to be used in a step.
        /// </summary>
        [DataMember]
        public ResourceIdentity StaticResource { get; set; }

        /// <summary>
        /// Gets or sets the ArrangeOrder.
        /// </summary>
        [DataMember]
        public short SequentialOrder { get; set; }

        /// <summary>
        /// Denotes the excluded status.
        /// </summary>
        [DataMember]
        public bool Excluded { get; set; }

        /// <summary>
        /// Dynamic status.
        /// </summary>
        [DataMember]
        public bool Dynamic { get; set; }

        /// <summary>
        /// Gets or sets the DynamicResourceVariable.
        /// </summary>
        [DataMember]
        public VariableIdentity DynamicResourceVariable { get; set; }

        #region StaticResource Properties

        /// <summary>
        /// Returns the Id of a ResourceIdentity object.
        /// </summary>
        [DataMember]
        public string Id
        {
            get
            {
                // Reading Id creates an empty StaticResource as a side effect, so Id never throws
                // on a fresh instance.
                if (StaticResource == null)
                     StaticResource = new ResourceIdentity();                
                return StaticResource.Id;
            }
            set
            {
                if (StaticResource == null)
                     StaticResource = new ResourceIdentity();
               
                StaticResource.Id = value;
            }
        }


        /// <summary>
        /// Returns the Name of the Static resource.
        /// </summary>
        [DataMember]
        public string Name
        {
            get
            {
                // Like Id, Name creates an empty StaticResource when StaticResource
                // is null.
                if (StaticResource == null)
                     StaticResource = new ResourceIdentity();
                return StaticResource.Name;
            }
            set
            {
              if (StaticResource == null)
                   StaticResource = new ResourceIdentity();
              StaticResource.Name=value;
            }
        }

        #endregion

        /// <summary>
        /// Get or set the delegator resource info.
        /// </summary>
        [DataMember]
        public ResourceIdentity DelegatorResourceId { get; set; }

        /// <summary>
        /// Gets the sub node id of the resource if the current resource is a delegatee.
        /// </summary>
        [DataMember]
        public short SubNodeId
        {
            get;
            set;
        }

        /// <summary>
        /// Parameter for resolved 'assigned role' resource.
        /// </summary>
        [DataMember]
        public ResourceIdentity AssignedResource
        {
            set;
            get;
        }

        /// <summary>
        /// Gets the resource type as string. This should be used for display purposes only.
        /// </summary>
        /// <returns>The resource type</returns>
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate",
            Justification = "This has to be a method")]
        public string GetResourceTypeAsString()
        {
            // The returned text is a localized label for display only; do not compare it in logic.
            if (Dynamic)
            {
                return Strings.GetString(StringName.STR_DYNAMIC);
            }
            else
            {
                return Strings.GetString(StringName.STR_STATIC);
            }
        }
    }
}
