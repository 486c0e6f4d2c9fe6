/*
 * Holds a Git working folder path for the service contract and copies it to and from the core
 * model's matching settings type.
 */
namespace Agility.Sdk.Model.Server
{
    using System.Runtime.Serialization;
    using System.ServiceModel;
    using System.ComponentModel.DataAnnotations;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;
    using Agility.Common.Validation;
    using Cm=DalsaTix.Core.Model;
    
    [DataContract(Name="GITUserSettings", Namespace="http://www.galtarix.com/agility/services/sdk")]
    public partial class GITUserSettings : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Server.GITUserSettings>
    {
        /// <summary>
        /// Because the folder starts as an empty string, a freshly constructed instance converts
        /// with an empty folder instead of null.
        /// </summary>
        public GITUserSettings()
        {
            this.GitWorkingFolder = string.Empty;
        }
        
        [DataMember(Name="GitWorkingFolder", IsRequired=false, Order=0)]
		public string GitWorkingFolder { get; set; }
        
        public ExtensionDataObject ExtensionData { get; set; }

        #region ICoreModelConvertible<GITUserSettings> Members

        public Cm.Server.GITUserSettings ConvertToCoreModel()
        {
            Cm.Server.GITUserSettings local_cm = new Cm.Server.GITUserSettings();
            // The string is assigned as it is, with no trimming or path checks.
            local_cm.GitWorkingFolder = this.GitWorkingFolder;
            return local_cm;
        }
        
        public void ConvertFromCoreModel(Cm.Server.GITUserSettings coreModelObject)
        {
			ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            // A null folder from the core model replaces the empty default with null.
            this.GitWorkingFolder = coreModelObject.GitWorkingFolder;
        }

        #endregion
    }
}
