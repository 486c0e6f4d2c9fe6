namespace Agility.Sdk.Model.Forms.Controls
{
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;
    using System;
    using Agility.Common.Validation;
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.Serialization;

    using DalsaTix.Core.Model.Forms.Controls;
    using Agility.Sdk.Model.Processes;

    /// <summary>
    /// Defines the Identifier of a Table Column such as its ID.
    /// </summary>
    [DataContract(Name = "TableControlColumnIdentity", Namespace = "http://www.galtarix.com/agility/services/sdk")]    
    public class TableControlColumnIdentity : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Forms.Controls.TableControlColumnIdentity>
    {
        #region Fields

        /// <summary>
        /// The extension data object value
        /// </summary>
        private ExtensionDataObject extensionDataObjectvalue;
        #endregion

        #region Constructor
        /// <summary>
        /// Initializes a new instance of the <see cref="TableControlColumnIdentity"/> class.
        /// </summary>
        public TableControlColumnIdentity()
        {
            // Every new identity gets a freshly generated Id. An identity created by
            // DataContractSerializer skips this constructor and takes its Id only from the
            // message.
            this.Id = GuidGenerator.GenerateGuid();
        }
        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the Id of the Table Column.
        /// </summary>
        /// <value>The Id of the Table Column.</value>
        [DataMember]
        public String Id { get; set; }
             
        /// <summary>
        /// Gets or sets the data object extension properties.
        /// </summary>
        /// <value>
        /// The extension data.
        /// </value>
        public ExtensionDataObject ExtensionData
        {
            // Keeps members from a newer contract version so they are written back unchanged when
            // serialized again.
            get { return this.extensionDataObjectvalue; }
            set { this.extensionDataObjectvalue = value; }
        }    
        #endregion

        #region ICoreModelConvertible<TableControlColumnIdentity> Members
        /// <summary>
        /// Converts to core model.
        /// </summary>
        /// <returns></returns>            
        public DalsaTix.Core.Model.Forms.Controls.TableControlColumnIdentity ConvertToCoreModel()
        {            
            // Only Id is carried over, and a new core identity is returned on every call.
            return new DalsaTix.Core.Model.Forms.Controls.TableControlColumnIdentity(){Id = this.Id};
        }

        /// <summary>
        /// Converts from core model.
        /// </summary>
        /// <param name="coreModelObject">The core model object.</param>                    
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Forms.Controls.TableControlColumnIdentity coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull(
            "coreModelObject",
            coreModelObject);
                
            // Overwrites the generated Id with the stored one; a null core Id is copied as null.
            this.Id = coreModelObject.Id;            
        }

        #endregion
    }
}
