using System.Runtime.Serialization;
using Agility.Common.Validation;
using DalsaTix.Core.Model.Dashboards;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;

namespace Agility.Sdk.Model.Dashboards
{
    /// <summary>
    /// SDK LayoutIdentity Class
    /// </summary>
    [DataContract(Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class LayoutIdentity : IExtensibleDataObject, ICoreModelConvertible<LayoutRefEntity>
    {
        private ExtensionDataObject extensionDataObjectvalue;

        /// <summary>
        /// Initializes a new instance of the <see cref="LayoutIdentity" /> class.
        /// </summary>
        public LayoutIdentity()
        {
            this.Id = GuidGenerator.GenerateGuid();
        }

        /// <summary>
        /// Gets or sets the id.
        /// </summary>
        [DataMember(Order = 1, IsRequired = false)]
        public string Id { get; set; }

        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        /// <value>
        /// The name.
        /// </value>
        [DataMember(Order = 2, IsRequired = false)]
        public string Name { get; set; }

        #region ICoreModelConvertible<LayoutRefEntity> Members

        /// <summary>
        /// Represents the SDK layout identity as a string.
        /// </summary>
        /// <returns>
        /// A string that represents the SDK layout identity.
        /// </returns>
        public override string ToString()
        {
            // Returns Name, which can be null for a layout that was never named.
            return this.Name;
        }

        /// <summary>
        /// Gets or sets the extension data obj.
        /// </summary>
        /// <value>
        /// The extension data obj.
        /// </value>
        public ExtensionDataObject ExtensionData
        {
            get { return this.extensionDataObjectvalue; }
            set { this.extensionDataObjectvalue = value; }
        }

        /// <summary>
        /// This method converts to core model.
        /// </summary>
        /// <returns></returns>
        public LayoutRefEntity ConvertToCoreModel()
        {
            // Only Id and Name cross to the core model; there is no IsLayoutChanged flag here,
            // unlike the template identity.
            var retval = new LayoutRefEntity() {Id=this.Id, Name = this.Name };
            return retval;
        }

        /// <summary>
        /// This method converts from core model.
        /// </summary>
        /// <param name="coreModelObject">The core model object.</param>
        public void ConvertFromCoreModel(LayoutRefEntity coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            this.Name = coreModelObject.Name;
            this.Id = coreModelObject.Id;
        }

        #endregion
    }
}
