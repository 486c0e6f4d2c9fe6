/*
 * Holds a named group of basic capture fields and converts it to and from the core
 * BasicFieldGroup. ConvertToCoreModel copies Id and Name, converts the field collection and
 * appends the results to the core group's BasicFields. ConvertFromCoreModel copies Id and Name
 * back and hands the core fields to the SDK collection's own ConvertFromCoreModel.
 */
using Agility.Common.Validation;
using Agility.Sdk.Model.CaptureDesign;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.BusinessRules;
using DalsaTix.Core.Model.Variables;
using Agility.Sdk.Model.Processes;
using System.Collections.Generic;
using System.Runtime.Serialization;
using DalsaTix.Core.Model.CaptureDesign;

namespace Agility.Sdk.Model.CaptureDesign
{
    [DataContract(Name = "BasicFieldGroup", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class BasicFieldGroup : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.CaptureDesign.BasicFieldGroup>
    {
        /// <summary>
        /// Initializes a new instance of the BasicFieldGroup class.
        /// </summary>
        public BasicFieldGroup()
        {
            // This starts non-null because ConvertFromCoreModel calls into BasicFields without
            // checking it.
            this.BasicFields = new BasicFieldCollection();
        }

        [DataMember(Name = "Id", Order = 1, IsRequired = false)]
        public string Id { get; set; }

        [DataMember(Name = "Name", Order = 2, IsRequired = true)]
        public string Name { get; set; }

        [DataMember(Name = "BasicFields", Order = 3, IsRequired = true)]
        public BasicFieldCollection BasicFields { get; set; }

        /// <summary>
        /// Gets or sets the extended data
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        #region Interface Implementation

        /// <summary>
        /// Converts a Agility.Sdk.Model.CaptureDesign.BasicFieldGroup to a DalsaTix.Core.Model.CaptureDesign.BasicFieldGroup
        /// </summary>
        /// <returns>Returns an instance DalsaTix.Core.Model.CaptureDesign.BasicFieldGroup</returns>
        public DalsaTix.Core.Model.CaptureDesign.BasicFieldGroup ConvertToCoreModel()
        {
            DalsaTix.Core.Model.CaptureDesign.BasicFieldGroup coreModelTableGroup = new DalsaTix.Core.Model.CaptureDesign.BasicFieldGroup
            {
                Id = this.Id,
                Name = this.Name
            };

            // A null BasicFields is replaced on this object itself, not just for the conversion.
            // After ConvertToCoreModel runs, the SDK group is left with an empty collection
            // instead of null.
            if (this.BasicFields == null)
            {
                this.BasicFields = new BasicFieldCollection();
            }

            BaseCollection<DalsaTix.Core.Model.CaptureDesign.BasicField> basicFields = this.BasicFields.ConvertToCoreModel();
            // The converted fields are appended to the core group's existing BasicFields
            // collection rather than assigned as a new collection.
            coreModelTableGroup.BasicFields.AddRange(basicFields);

            return coreModelTableGroup;
        }

        /// <summary>
        /// Converts the current CoreModel to an SDKModel
        /// </summary>
        /// <param name="coreModelObject">Core Model to be converted</param>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.CaptureDesign.BasicFieldGroup coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            this.Id = coreModelObject.Id;
            this.Name = coreModelObject.Name;

            // This relies on BasicFields being non-null. coreModelObject.BasicFields is passed on
            // without a check of its own.
            this.BasicFields.ConvertFromCoreModel(coreModelObject.BasicFields);
        }

        #endregion Interface Implementation
    }
}
