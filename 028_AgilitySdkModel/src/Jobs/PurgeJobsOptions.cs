/*
 * Carries the options for a job purge request, an optional date range plus two flags choosing live
 * and finished data, and copies them one to one to and from the server PurgeJobsOptions. No value
 * is validated or normalized in either direction, so a range with FromDate after ToDate is passed
 * on exactly as given.
 */
using System;
using System.Runtime.Serialization;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using ServerCoreModel = DalsaTix.Core.Model.Jobs;

namespace Agility.Sdk.Model.Jobs
{
    /// <summary>
    /// PurgeJobsOptions
    /// </summary>
    [DataContract(Name = "PurgeJobsOptions", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class PurgeJobsOptions: IExtensibleDataObject, ICoreModelConvertible<ServerCoreModel.PurgeJobsOptions>
    {
        /// <summary>
        /// Backing store for ExtensionData, which holds members received in a payload that this
        /// contract does not define so they can be written back out.
        /// </summary>
        private ExtensionDataObject extensionDataObjectvalue;

        /// <summary>
        /// Constructor
        /// </summary>
        public PurgeJobsOptions()
        {
            // Both bounds start as null, which is also the nullable default; a null bound is
            // copied across as null by both conversions.
            FromDate = null;
            ToDate = null;
        }

        /// <summary>
        /// Gets/Sets FromDate
        /// </summary>
        [DataMember(Name = "FromDate", Order = 1, IsRequired = false)]
        public DateTime? FromDate { get; set; }

        /// <summary>
        /// Gets/Sets ToDate
        /// </summary>
        [DataMember(Name = "ToDate", Order = 2, IsRequired = false)]
        public DateTime? ToDate { get; set; }

        /// <summary>
        /// Gets/Sets PurgeLiveData
        /// </summary>
        [DataMember(Name = "PurgeLiveData", Order = 3, IsRequired = false)]
        public bool PurgeLiveData { get; set; }

        /// <summary>
        /// Gets/Sets PurgeFinishedData
        /// </summary>
        [DataMember(Name = "PurgeFinishedData", Order = 4, IsRequired = false)]
        public bool PurgeFinishedData { get; set; }

        /// <summary>
        /// Gets or sets the extension data bag for this class. 
        /// </summary>
        public ExtensionDataObject ExtensionData
        {
            get => extensionDataObjectvalue;

            set => extensionDataObjectvalue = value;

        }

        /// <summary>
        /// Converts to CoreModel
        /// </summary>
        /// <returns></returns>
        public ServerCoreModel.PurgeJobsOptions ConvertToCoreModel()
        {
            // Nullable dates and booleans are value types, so the returned server object shares no
            // state with this one.
            return new ServerCoreModel.PurgeJobsOptions
            {
                FromDate = FromDate,
                ToDate = ToDate,
                PurgeLiveData = PurgeLiveData,
                PurgeFinishedData = PurgeFinishedData
            };
        }

        /// <summary>
        /// Converts from CoreModel
        /// </summary>
        /// <param name="coreModelObject"></param>
        public void ConvertFromCoreModel(ServerCoreModel.PurgeJobsOptions coreModelObject)
        {
            // After the null check each field is overwritten, including setting a bound back to
            // null when the server value has none.
            Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            FromDate = coreModelObject.FromDate;
            ToDate = coreModelObject.ToDate;
            PurgeLiveData = coreModelObject.PurgeLiveData;
            PurgeFinishedData = coreModelObject.PurgeFinishedData;
        }
    }
}
