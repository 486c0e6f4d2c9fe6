/*
 * Extends the job filter inherited from JobFilter4 with creator and owner filter kinds, three date
 * filter kinds and two result flags, and converts them to and from the server JobFilter. Each
 * conversion hands the inherited fields to the base class first and then applies this class's own
 * fields to the object the base produced or filled. The server enumerations travel as short values
 * in the contract, so both directions cast between short and those enumerations.
 */
using System.Runtime.Serialization;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using Agility.Common.Validation;
using ServerCoreModel = DalsaTix.Core.Model.Jobs;
using ServerModel = DalsaTix.Core.Model;

namespace Agility.Sdk.Model.Jobs
{
    /// <summary>
    /// FutureExtension
    /// </summary>
    [DataContract(Name = "JobQueryFilter", Namespace = "http://www.galtarix.com/agility/services/sdk")]    
    public class JobQueryFilter : JobFilter4
    {
        /// <summary>
        /// FutureExtension
        /// </summary>
        public JobQueryFilter()
            : base()
        {

        }

        /// <summary>
        /// Backing field for CreatorFilter; the setter stores the value and then raises a change
        /// notification named after the property.
        /// </summary>
        private short creatorFilter;

        /// <summary>
        /// FutureExtension
        /// </summary>
        [DataMember(Name = "CreatorFilter", Order = 1, IsRequired = false)]
        public short CreatorFilter
        {
            get
            {
                return creatorFilter;
            }
            set
            {
                creatorFilter = value;
                this.OnPropertyChanged("CreatorFilter");
            }
        }

        /// <summary>
        /// Same store-then-notify pattern as CreatorFilter; the short holds a server
        /// DynamicResourceFilterType value.
        /// </summary>
        private short jobOwnerFilter;

        /// <summary>
        /// FutureExtension
        /// </summary>
        [DataMember(Name = "JobOwnerFilter", Order = 2, IsRequired = false)]
        public short JobOwnerFilter
        {
            get
            {
                return jobOwnerFilter;
            }
            set
            {
                jobOwnerFilter = value;
                this.OnPropertyChanged("JobOwnerFilter");
            }
        }

        /// <summary>
        /// StartTimeType, FinishTimeType and DueDateFilterType each hold a server DueDateFilter
        /// value as a short and notify on every set, even when the new value equals the old one.
        /// </summary>
        private short startTimeType;

        /// <summary>
        /// FutureExtension
        /// </summary>
        [DataMember(Name = "StartTimeType", Order = 3, IsRequired = false)]
        public short StartTimeType
        {
            get
            {
                return startTimeType;
            }
            set
            {
                startTimeType = value;
                this.OnPropertyChanged("StartTimeType");
            }
        }

        private short finishTimeType;

        /// <summary>
        /// FutureExtension
        /// </summary>
        [DataMember(Name = "FinishTimeType", Order = 4, IsRequired = false)]
        public short FinishTimeType
        {
            get
            {
                return finishTimeType;
            }
            set
            {
                finishTimeType = value;
                this.OnPropertyChanged("FinishTimeType");
            }
        }

        private short dueDateFilterType;

        /// <summary>
        /// FutureExtension
        /// </summary>
        [DataMember(Name = "DueDateFilterType", Order = 5, IsRequired = false)]
        public short DueDateFilterType
        {
            get
            {
                return dueDateFilterType;
            }
            set
            {                
                dueDateFilterType = value;
                this.OnPropertyChanged("DueDateFilterType");
            }
        }

        /// <summary>
        /// FutureExtension
        /// </summary>
        [DataMember(Name = "GetQueryResultCount", Order = 6, IsRequired = false)]
        public bool GetQueryResultCount
        {
            // Unlike the properties above, this flag and ReturnStatePercentage are auto-properties
            // and raise no change notification when set.
            get;
            set;
        }

        /// <summary>
        /// FutureExtension
        /// </summary>
        [DataMember(Name = "ReturnStatePercentage", Order = 7, IsRequired = false)]
        public bool ReturnStatePercentage
        {
            get;
            set;
        }
        /// <summary>
        /// FutureExtension
        /// </summary>
        /// <returns></returns>
        public new ServerCoreModel.JobFilter ConvertToCoreModel()
        {
            // The base conversion builds the server JobFilter with the inherited fields, and the
            // lines below only add this class's fields to it. Because this method is declared new
            // rather than overriding, a call made through a JobFilter4 reference runs only the
            // base version and these fields are not set.
            var result = base.ConvertToCoreModel();
            // Casting a short to an enumeration does not check that a member with that value
            // exists, so any number passes through unchanged; for example 99 becomes a
            // DynamicResourceFilterType with value 99.
            result.CreatorFilter = (ServerModel.Enumerations.DynamicResourceFilterType)CreatorFilter;
            result.JobOwnerFilter = (ServerModel.Enumerations.DynamicResourceFilterType)JobOwnerFilter;
            result.StartTimeType = (ServerModel.Enumerations.DueDateFilter)StartTimeType;
            result.FinishTimeType = (ServerModel.Enumerations.DueDateFilter)FinishTimeType;
            result.DueDateFilterType = (ServerModel.Enumerations.DueDateFilter)DueDateFilterType;
            // The contract name GetQueryResultCount maps onto the server field GetQueryJobsCount.
            result.GetQueryJobsCount = GetQueryResultCount;
            result.ReturnStatePercentage = ReturnStatePercentage;
            
            return result;
        }
        /// <summary>
        /// FutureExtension
        /// </summary>
        /// <param name="coreModelObject"></param>
        public new void ConvertFromCoreModel(ServerCoreModel.JobFilter coreModelObject)
        {
            // The null check comes before the base call, so no field of the argument is read
            // before it.
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            // The base fills the inherited fields first; each assignment after it goes through a
            // setter, so the five short properties raise change notifications.
            base.ConvertFromCoreModel(coreModelObject);
            CreatorFilter = (short)coreModelObject.CreatorFilter;
            JobOwnerFilter = (short)coreModelObject.JobOwnerFilter;
            StartTimeType = (short)coreModelObject.StartTimeType;
            FinishTimeType = (short)coreModelObject.FinishTimeType;
            DueDateFilterType = (short)coreModelObject.DueDateFilterType;
            GetQueryResultCount = coreModelObject.GetQueryJobsCount;
            ReturnStatePercentage = coreModelObject.ReturnStatePercentage;
        }
    }
}
