using System.Diagnostics.CodeAnalysis;

namespace Agility.Sdk.Model.Integration.CCM
{
    using System.Diagnostics.CodeAnalysis;
    using System.Linq;
    using System.Runtime.Serialization;

    using Agility.Common.Validation;

    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    using Core = DalsaTix.Core.Model.Integration.CCM;

    /// <summary>
    /// Defines contact item in list of recipent contacts
    /// </summary>
    [DataContract(Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class CCMContactItem : ICoreModelConvertible<Core.CCMContactItem>
    {
        /// <summary>
        /// Gets or sets the Name.
        /// </summary>
        [DataMember(Name = "Name", Order = 0, IsRequired = false)]
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the Value.
        /// </summary>
        [DataMember(Name = "Value", Order = 1, IsRequired = false)]
        public string Value { get; set; }

        /// <summary>
        /// Converts the object to a DTO into a core object.
        /// </summary>
        /// <returns>
        /// The converted object.
        /// </returns>
        public Core.CCMContactItem ConvertToCoreModel()
        {
            // Both strings are copied as is, nulls included. This contract has no change
            // notification, so nothing is raised on either side.
            return new Core.CCMContactItem
            {
                Name = this.Name,
                Value = this.Value
            };
        }

        /// <summary>
        /// ConvertFromCoreModel model from a core object.
        /// </summary>
        /// <param name="coreModelObject">The core model object.</param>
        public void ConvertFromCoreModel(Core.CCMContactItem coreModelObject)
        {
            /// Validate arguments
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            // The argument is checked before either field is overwritten, so a null argument
            // leaves the item unchanged.
            this.Name = coreModelObject.Name;
            this.Value = coreModelObject.Value;
        }
    }
}
