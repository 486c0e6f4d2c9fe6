/*
 * Carries a set of scalar licensing settings plus a list of server summaries across the data
 * contract, and converts them to and from the core licensing model. ConvertToCoreModel builds a
 * fresh core object from the scalars and then appends each converted summary. ConvertFromCoreModel
 * copies the scalars back and rebuilds Servers from the core list. Neither direction copies
 * ExtensionData, so unknown contract elements survive serialization round trips but not a trip
 * through the core model.
 */
using System.Runtime.Serialization;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using Agility.Common.Validation;
using CoreModel = DalsaTix.Core.Model.Licensing;

namespace Agility.Sdk.Model.License
{
    [DataContract(Name = "LicenseStatistics",
    Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class LicenseStatistics : IExtensibleDataObject, ICoreModelConvertible<CoreModel.LicenseStatistics>
    {
        /// <summary>
        /// None of these members is required, so an element missing on deserialization leaves the
        /// default value: 0, false or null.
        /// </summary>
        [DataMember(Name = "TotalTimeoutSeconds", Order = 0, IsRequired = false)]
        public int TotalTimeoutSeconds { get; set; }

        [DataMember(Name = "DelaySeconds", Order = 1, IsRequired = false)]
        public int DelaySeconds { get; set; }

        [DataMember(Name = "UseDefaultWebProxy", Order = 2, IsRequired = false)]
        public bool UseDefaultWebProxy { get; set; }

        [DataMember(Name = "PrimaryServer", Order = 3, IsRequired = false)]
        public string PrimaryServer { get; set; }

        [DataMember(Name = "BackupServer", Order = 4, IsRequired = false)]
        public string BackupServer { get; set; }

        /// <summary>
        /// No Order is given here, so DataContractSerializer writes this member before all the
        /// ordered ones. It comes ahead of TotalTimeoutSeconds even though that member has Order 0.
        /// </summary>
        [DataMember]
        public LicenseServerSummaryCollection Servers { get; set; }

        /// <summary>
        /// On deserialization, DataContractSerializer stores elements that this contract does not
        /// define here and writes them back when the object is serialized again.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        #region Interface:ICoreModelConvertible
        public virtual CoreModel.LicenseStatistics ConvertToCoreModel()
        {
            CoreModel.LicenseStatistics coreModelObject = new CoreModel.LicenseStatistics
            {
                TotalTimeoutSeconds = this.TotalTimeoutSeconds,
                DelaySeconds = this.DelaySeconds,
                UseDefaultWebProxy = this.UseDefaultWebProxy,
                PrimaryServer = this.PrimaryServer,
                BackupServer = this.BackupServer
            };

            // A null Servers is skipped, and the core object keeps whatever list its constructor
            // set up. The Add calls below rely on that list being non-null, because nothing here
            // creates one.
            if (this.Servers != null)
            {
                foreach (var item in this.Servers.ConvertToCoreModel())
                {
                    coreModelObject.Servers.Add(item);
                }
            }

            return coreModelObject;
        }

        /// <summary>
        /// Not virtual, unlike ConvertToCoreModel. The scalars are overwritten on every call, but
        /// Servers is replaced only when the core list is non-null; otherwise the previous SDK list
        /// stays in place.
        /// </summary>
        public void ConvertFromCoreModel(CoreModel.LicenseStatistics coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            TotalTimeoutSeconds = coreModelObject.TotalTimeoutSeconds;
            DelaySeconds = coreModelObject.DelaySeconds;
            UseDefaultWebProxy = coreModelObject.UseDefaultWebProxy;
            PrimaryServer = coreModelObject.PrimaryServer;
            BackupServer = coreModelObject.BackupServer;

            if (coreModelObject.Servers != null)
            {
                Servers = new LicenseServerSummaryCollection();
                Servers.ConvertFromCoreModel(coreModelObject.Servers);
            }
        }
        #endregion Interface:ICoreModelConvertible

        public LicenseStatistics()
        {
        }
    }
}
