/*
 * Holds two lists of property names for custom data substitution and converts them to and from the
 * core model type, copying the strings into new collections in each direction.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Agility.Common.Validation;
using Agility.Sdk.Model.Server;

namespace Agility.Sdk.Model.Capture.Export
{
    /// <summary>
    /// It carries both attributes so it works with the data contract serializer and with runtime
    /// serialization. No Name or Namespace is set, so the contract takes the class name and a
    /// namespace derived from the CLR namespace.
    /// </summary>
    [DataContract]
    [Serializable]
    public class CustomDataSubstitution
    {
        [DataMember]
        public StringCollection DataProperties { get; set; }
        [DataMember]
        public StringCollection PathProperties { get; set; }

        public DalsaTix.Core.Model.Capture.Export.CustomDataSubstitution ConvertToCoreModel()
        {
            return new DalsaTix.Core.Model.Capture.Export.CustomDataSubstitution()
            {
                DataProperties = new DalsaTix.Core.Model.StringCollection(this.DataProperties),
                PathProperties = new DalsaTix.Core.Model.StringCollection(this.PathProperties)
            };
        }
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Capture.Export.CustomDataSubstitution coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            // A null core list leaves the matching SDK list as it was rather than clearing it.
            if (coreModelObject.DataProperties != null)
            {
                this.DataProperties = new Agility.Sdk.Model.Server.StringCollection();
                this.DataProperties.AddRange(coreModelObject.DataProperties);
            }

            if (coreModelObject.PathProperties != null)
            {
                this.PathProperties = new Agility.Sdk.Model.Server.StringCollection();
                this.PathProperties.AddRange(coreModelObject.PathProperties);
            }
        }

    }
}
