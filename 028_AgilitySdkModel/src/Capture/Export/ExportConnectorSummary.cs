using System.Linq;
using System.Runtime.Serialization;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using Agility.Common.Validation;
using System.Diagnostics.CodeAnalysis;

namespace Agility.Sdk.Model.Capture.Export
{
    /// <summary>
    /// Summary model for an Export Connector. Provides only limited 
    /// information per connector.
    /// </summary>
    [DataContract(Name = "ExportConnectorSummary", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class ExportConnectorSummary : ICoreModelConvertible<DalsaTix.Core.Model.Capture.Export.ExportConnectorSummary>
    {
        /// <summary>
        /// Creates a new ExportConnectorSummary model object.
        /// </summary>
        public ExportConnectorSummary()
        {
        }

        /// <summary>
        /// Identifies the export connector. In the user interface, use DisplayName.
        /// </summary>
        [DataMember(Name = "Identity", Order = 1, IsRequired = false)]
        public ExportConnectorIdentity Identity { get; set; }
        
        /// <summary>
        /// Specifies the version of the setup module that expects to work with this connector.
        /// </summary>
        [DataMember(Name = "SetupVersion", Order = 2, IsRequired = false)]
        public string SetupVersion { get; set; }
     
        /// <summary>
        /// Specifies the version of the release module that expects to work with this connector.
        /// </summary>
        [DataMember(Name = "ReleaseVersion", Order = 3, IsRequired = false)]
        public string ReleaseVersion { get; set; }

        #region CoreModel Conversion
        /// <summary>
        /// Converts SDK model object to a Core model object.
        /// </summary>        
        public DalsaTix.Core.Model.Capture.Export.ExportConnectorSummary ConvertToCoreModel()
        {
            // Only Identity and the two version strings are carried over; the summary holds no
            // other connector fields.
            var coreModel = new DalsaTix.Core.Model.Capture.Export.ExportConnectorSummary();

            // Identity may be null because the constructor does not create it; in that case the
            // core Identity keeps its default.
            if (Identity != null)
            {
                coreModel.Identity = this.Identity.ConvertToCoreModel();
            }

            coreModel.SetupVersion = SetupVersion;
            coreModel.ReleaseVersion = ReleaseVersion;
            
            return coreModel;
        }

        /// <summary>
        /// Populates this model object using information from a Core model.
        /// </summary>
        /// <param name="coreModelObject"></param>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Capture.Export.ExportConnectorSummary coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            // A null core Identity leaves the current SDK Identity unchanged, while the version
            // strings below are overwritten even when they are null.
            if (coreModelObject.Identity != null)
            {
                this.Identity = new ExportConnectorIdentity();
                this.Identity.ConvertFromCoreModel(coreModelObject.Identity);
            }

            this.SetupVersion = coreModelObject.SetupVersion;
            this.ReleaseVersion = coreModelObject.ReleaseVersion;            
        }
        #endregion
    }
}
