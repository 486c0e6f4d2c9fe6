using System.Linq;
using System.Runtime.Serialization;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using Agility.Common.Validation;
using Agility.Sdk.Model.Processes;
using System.Diagnostics.CodeAnalysis;

namespace Agility.Sdk.Model.Capture.Export
{
    /// <summary>
    /// Model object to represent a process mapping to an export connector.
    /// </summary>
    [DataContract (Name="ExportConnectorProcessMapping", Namespace="http://www.galtarix.com/agility/services/sdk")]
    public class ExportConnectorProcessMapping: ICoreModelConvertible<DalsaTix.Core.Model.Capture.Export.ExportConnectorProcessMapping>
    {
        /// <summary>
        /// Creates new Export Connector Process Mapping objects.
        /// </summary>
        public ExportConnectorProcessMapping()
        {
            // Both members start non-null, but the conversion methods still guard against null
            // because callers or deserialization can replace them.
            ProcessIdentity = new ProcessIdentity();
            DocumentMappings = new ExportConnectorDocTypeMappingCollection();
        }

        /// <summary>
        /// Gets or sets a process identity.
        /// </summary>
        [DataMember(Name = "ProcessIdentity", Order = 1, IsRequired = false)]
        public ProcessIdentity ProcessIdentity { get; set; }

        /// <summary>
        /// Retrieves a collection of document mappings to the process.
        /// </summary>
        [DataMember(Name = "DocumentMappings", Order = 2, IsRequired = false)]
        public ExportConnectorDocTypeMappingCollection DocumentMappings { get; set; }
    
        #region CoreModel Conversion
        /// <summary>
        /// Converts SDK model object to a Core model object.
        /// </summary>
        public DalsaTix.Core.Model.Capture.Export.ExportConnectorProcessMapping ConvertToCoreModel()
        {
            var coreModel = new DalsaTix.Core.Model.Capture.Export.ExportConnectorProcessMapping();

            //Process
            if (this.ProcessIdentity != null)
            {
                coreModel.ProcessIdentity = this.ProcessIdentity.ConvertToCoreModel();
            }

            //Document Mappings collection
            if (this.DocumentMappings != null)
            {
                // The converted items are copied one by one into a new core collection, so the
                // result never shares a collection instance with this object.
                var coreDoctypeMappingCol = this.DocumentMappings.ConvertToCoreModel();

                // Any collection created by the core constructor is replaced by this one, which
                // receives only the converted items.
                coreModel.DocumentMappings = new DalsaTix.Core.Model.Capture.Export.ExportConnectorDocTypeMappingCollection();

                foreach (var item in coreDoctypeMappingCol)
                {
                    coreModel.DocumentMappings.Add(item);
                }
            }
             
            return coreModel;
        }

        /// <summary>
        /// Populates this model object using information from a Core model.
        /// </summary>
        /// <param name="coreModelObject"></param>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Capture.Export.ExportConnectorProcessMapping coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            if (coreModelObject.ProcessIdentity != null)
            {                
                // A new instance is used so that values converted on an earlier call do not carry
                // over.
                this.ProcessIdentity = new ProcessIdentity();
                this.ProcessIdentity.ConvertFromCoreModel(coreModelObject.ProcessIdentity);
            }

            // If the core DocumentMappings is null, the SDK collection from the constructor (or an
            // earlier call) is kept and not emptied.
            if (coreModelObject.DocumentMappings != null)
            {
                this.DocumentMappings = new ExportConnectorDocTypeMappingCollection();
                this.DocumentMappings.ConvertFromCoreModel(coreModelObject.DocumentMappings);
            }
        }
        #endregion
    }
}
