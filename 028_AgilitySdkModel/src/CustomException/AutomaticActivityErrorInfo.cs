/*
 * Carries the details of an error raised by an automatic activity: which job and node, activity
 * and error codes, program and method identifiers, messages and free-form custom data. Enum-valued
 * fields of the core model travel here as plain numbers, so ConvertToCoreModel casts them to
 * LiveActivityType and ErrorCode and ConvertFromCoreModel turns them back into numbers. Job and
 * node identities are created by the constructor and are then filled or read in place by the
 * conversions.
 */
namespace Agility.Sdk.Model.CustomException
{
    using System;
    using System.Globalization;
    using System.Runtime.Serialization;

    using Agility.Common.Validation;
    using Agility.Sdk.Model.Nodes;
    using DalsaTix.Core.Model.Enumerations;
    using DalsaTix.Common.ErrorHandling;
    using Agility.Sdk.Model.Jobs;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    using CoreModel = DalsaTix.Core.Model.CustomException;

    [DataContract(Name = "AutomaticActivityErrorInfo", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class AutomaticActivityErrorInfo: IExtensibleDataObject, ICoreModelConvertible<CoreModel.AutomaticActivityErrorInfo>
    {
        public AutomaticActivityErrorInfo()
            : base()
        {
            this.JobIdentity = new JobIdentity();
            this.NodeIdentity = new NodeIdentity();
            // CustomData starts as a bare object so it is never null on a new instance.
            this.CustomData = new object();
        }

        [DataMember(Name = "JobIdentity", Order = 0, IsRequired = false)]
        public JobIdentity JobIdentity { get; set; }

        [DataMember(Name = "NodeIdentity", Order = 1, IsRequired = false)]
        public NodeIdentity NodeIdentity { get; set; }

        [DataMember(Name = "ActivityType", Order = 2, IsRequired = false)]
        public int ActivityType { get; set; }

        [DataMember(Name = "EmbeddedProcessCount", Order = 3, IsRequired = false)]
        public short EmbeddedProcessCount { get; set; }

        [DataMember(Name = "CancelActivity", Order = 4, IsRequired = false)]
        public bool CancelActivity { get; set; }

        [DataMember(Name = "MethodNo", Order = 5, IsRequired = false)]
        public string MethodNo { get; set; }

        [DataMember(Name = "ProgramId", Order = 6, IsRequired = false)]
        public string ProgramId { get; set; }

        [DataMember(Name = "ErrorCode", Order = 7, IsRequired = false)]
        public int ErrorCode { get; set; }

        [DataMember(Name = "ErrorMessage", Order = 8, IsRequired = false)]
        public string ErrorMessage { get; set; }

        [DataMember(Name = "ExceptionCode", Order = 9, IsRequired = false)]
        public string ExceptionCode { get; set; }

        [DataMember(Name = "DesignTimeType", Order = 10, IsRequired = false)]
        public Int16 DesignTimeType { get; set; }

        [DataMember(Name = "CustomData", Order = 11, IsRequired = false)]
        public object CustomData { get; set; }


        public ExtensionDataObject ExtensionData { get; set; }

        public CoreModel.AutomaticActivityErrorInfo ConvertToCoreModel()
        {
            var automaticActivityErrorInfo = new CoreModel.AutomaticActivityErrorInfo();
            // Both identities must be non-null here; the constructor guarantees that for new
            // instances.
            automaticActivityErrorInfo.JobIdentity = this.JobIdentity.ConvertToCoreModel();
            automaticActivityErrorInfo.NodeIdentity = this.NodeIdentity.ConvertToCoreModel();
            // An unchecked cast: an ActivityType of 4 becomes LiveActivityType value 4 whether or
            // not the enum names it.
            automaticActivityErrorInfo.ActivityType = (LiveActivityType)this.ActivityType;
            automaticActivityErrorInfo.EmbeddedProcessCount = this.EmbeddedProcessCount;
            automaticActivityErrorInfo.CancelActivity = this.CancelActivity;
            automaticActivityErrorInfo.MethodNo = this.MethodNo;
            automaticActivityErrorInfo.ProgramId = this.ProgramId;
            automaticActivityErrorInfo.ErrorCode = (ErrorCode)this.ErrorCode;
            automaticActivityErrorInfo.ErrorMessage = this.ErrorMessage;
            automaticActivityErrorInfo.ExceptionCode = this.ExceptionCode;
            automaticActivityErrorInfo.DesignTimeType = this.DesignTimeType;
            automaticActivityErrorInfo.CustomData = this.CustomData;

            return automaticActivityErrorInfo;
        }

        public void ConvertFromCoreModel(CoreModel.AutomaticActivityErrorInfo coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            this.JobIdentity.ConvertFromCoreModel(coreModelObject.JobIdentity);
            this.NodeIdentity.ConvertFromCoreModel(coreModelObject.NodeIdentity);
            // Convert.ToInt32 on an enum returns its underlying number, so this and the cast
            // round-trip: 4 goes out as LiveActivityType 4 and comes back as 4.
            this.ActivityType = Convert.ToInt32(coreModelObject.ActivityType, CultureInfo.InvariantCulture);
            this.EmbeddedProcessCount = coreModelObject.EmbeddedProcessCount;
            this.CancelActivity = coreModelObject.CancelActivity;
            this.MethodNo = coreModelObject.MethodNo;
            this.ProgramId = coreModelObject.ProgramId;
            this.ErrorCode = Convert.ToInt32(coreModelObject.ErrorCode, CultureInfo.InvariantCulture);
            this.ErrorMessage = coreModelObject.ErrorMessage;
            this.ExceptionCode = coreModelObject.ExceptionCode;
            // The core value is brought into the 16-bit field through Convert.ToInt16, which
            // throws rather than wraps for a number outside the short range.
            this.DesignTimeType = Convert.ToInt16(coreModelObject.DesignTimeType, CultureInfo.InvariantCulture);
            // CustomData is shared with the core object by reference, so changes made through
            // either side are seen by both.
            this.CustomData = coreModelObject.CustomData;
        }
    }
}
