using System.Runtime.Serialization;
using Agility.Common.Validation;
using DalsaTix.Core.Model.Dashboards;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;

namespace Agility.Sdk.Model.Dashboards
{
    /// <summary>
    /// SDK LayoutTemplateIdentity class.
    /// </summary>
    [DataContract(Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class LayoutTemplateIdentity : IExtensibleDataObject,
        ICoreModelConvertible<DalsaTix.Core.Model.Dashboards.LayoutTemplateRefEntity>
    {
        private ExtensionDataObject extensionDataObjectvalue;

        /// <summary>
        /// Initializes a new instance of the <see cref="LayoutTemplateIdentity" /> class.
        /// </summary>
        public LayoutTemplateIdentity()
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

        /// <summary>
        /// Gets or sets a value indicating whether [is layout changed].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [is layout changed]; otherwise, <c>false</c>.
        /// </value>
        [DataMember(Order = 3, IsRequired = false)]
        public bool IsLayoutChanged { get; set; }


        /// <summary>
        /// get set extension data
        /// </summary>
        public ExtensionDataObject ExtensionData
        {
            get { return this.extensionDataObjectvalue; }
            set { this.extensionDataObjectvalue = value; }
        }

        #region ICoreModelConvertible<DalsaTix.Core.Model.Dashboards.LayoutTemplateRefEntity> Members

        /// <summary>
        /// This method converts to core model.
        /// </summary>
        /// <returns></returns>
        public DalsaTix.Core.Model.Dashboards.LayoutTemplateRefEntity ConvertToCoreModel()
        {
            // IsLayoutChanged is carried across so the server side can tell whether the template
            // layout was modified.
            var refEnt = new DalsaTix.Core.Model.Dashboards.LayoutTemplateRefEntity()
            { Id = this.Id, Name = this.Name, IsLayoutChanged = IsLayoutChanged };
            return refEnt;
        }

        /// <summary>
        /// This method converts from core model.
        /// </summary>
        /// <param name="coreModelObject">The core model object.</param>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Dashboards.LayoutTemplateRefEntity coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            // All three fields are overwritten, including the generated Id, so the core model's
            // identity wins.
            this.IsLayoutChanged = coreModelObject.IsLayoutChanged;
            this.Id = coreModelObject.Id;
            this.Name = coreModelObject.Name;
        }


        #endregion
    }
}
