using System;
using System.Runtime.Serialization;
using Agility.Sdk.Model.Categories;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using Agility.Sdk.Model.Processes;
using ServerCoreModel = DalsaTix.Core.Model.Jobs;

namespace Agility.Sdk.Model.Jobs
{
    /// <summary>
    /// FutureExtension
    /// </summary>
    [DataContract(Name = "UpgradeJobFilter", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class UpgradeJobFilter : IExtensibleDataObject, ICoreModelConvertible<ServerCoreModel.UpgradeJobFilter>
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public UpgradeJobFilter()
        {
            // Process and Category are always created here because both conversion methods call
            // into them without a null check.
            Category = new CategoryIdentity();
            Process = new ProcessIdentity();
        }

        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            Category = new CategoryIdentity();
            Process = new ProcessIdentity();
        }

        /// <summary>
        /// Gets or sets StartTimeFrom
        /// </summary>
        [DataMember(Name = "Id", Order = 3, IsRequired = false)]
        public DateTime? StartTimeFrom { get; set; }

        /// <summary>
        /// Gets or sets StartTimeTo
        /// </summary>
        [DataMember(Name = "StartTimeTo", Order = 4, IsRequired = false)]
        public DateTime? StartTimeTo { get; set; }

        /// <summary>
        /// Gets or sets Process
        /// </summary>
        [DataMember(Name = "Process", Order = 1, IsRequired = false)]
        public ProcessIdentity Process{ get; set; }

        /// <summary>
        /// Gets or sets Category
        /// </summary>
        [DataMember(Name = "Category", Order = 2, IsRequired = false)]
        public CategoryIdentity Category{ get; set; }

        /// <summary>
        /// Gets or sets the extension data bag for this class. 
        /// </summary>
        public ExtensionDataObject ExtensionData 
        { 
            get; 
            set; 
        }

        /// <summary>
        /// Converts the Proxy data type to Server App Core data type
        /// </summary>
        /// <returns>UpgradeJobFilter</returns>
        public ServerCoreModel.UpgradeJobFilter ConvertToCoreModel()
        {
            // Process and Category are dereferenced directly. If a caller sets either to null,
            // this conversion throws.
            return new ServerCoreModel.UpgradeJobFilter
            {
                Process= Process.ConvertToCoreModel(),
                Category=Category.ConvertToCoreModel(),
                StartTimeFrom=StartTimeFrom,
                StartTimeTo=StartTimeTo
            };
        }

        /// <summary>
        /// Converts the Server App Core model into Proxy data contract
        /// </summary>
        /// <param name="coreModelObject">UpgradeJobFilter</param>
        /// <returns>UpgradeJobFilter</returns>
        public void ConvertFromCoreModel(ServerCoreModel.UpgradeJobFilter coreModelObject)
        {
            Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            
            // The existing Process and Category instances are filled in place rather than
            // replaced. Any reference a caller already holds therefore sees the new values.
            Process.ConvertFromCoreModel(coreModelObject.Process);
            Category.ConvertFromCoreModel(coreModelObject.Category);
            StartTimeFrom = coreModelObject.StartTimeFrom;
            StartTimeTo = coreModelObject.StartTimeTo;
        }
    }
}
