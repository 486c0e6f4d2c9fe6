/*
 * A data-contract job activity that converts to and from the DalsaTix core JobActivity. The
 * constructor prepares the nested objects that both conversions read or write without null checks.
 * The web service activity, .NET activity and associated case process stay null until supplied.
 * ConvertToCoreModel flattens the identity's JobId, NodeId, EmbeddedProcessCount and ActivityName
 * onto the core object and converts the nested parts. ConvertFromCoreModel reverses this, filling
 * existing nested instances in place and creating optional ones only when the core object carries
 * them.
 */
namespace Agility.Sdk.Model.Activities {
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.Runtime.Serialization;

    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;
    using Agility.Sdk.Model.Processes;
    using Agility.Sdk.Model.Variables;
    using AgilityDotNetActivity = DalsaTix.Core.Model.Activities.DotNetActivity;
    using AgilityJobActivity = DalsaTix.Core.Model.Activities.JobActivity;

    /// <summary>
    /// Job activity class
    /// </summary>
    [DataContract(Name = "JobActivity", Namespace = "http://www.vendor.example/agility/services/sdk")]
    public class JobActivity : IExtensibleDataObject, ICoreModelConvertible<AgilityJobActivity> {

        /// <summary>
        /// DataContractSerializer does not run this constructor when deserializing, so members
        /// absent from an incoming message stay null instead of taking these defaults. CategoryId,
        /// DotNetActivity, WebServiceActivity and AssociatedCaseProcessIdentity start null even
        /// here.
        /// </summary>
        public JobActivity() {
            this.Identity = new JobActivityIdentity();
            this.InputOutputVariables = new InputOutputVariables();
            this.ActivityType = new ActivityType();
            this.Process = new ProcessIdentity();
            this.ParentProcess = new ProcessIdentity();
            this.SettingsXml = String.Empty;
            this.HelpText = String.Empty;
            this.AssociatedFile = String.Empty;
            this.CustomData = String.Empty;
            this.AssociatedCaseId = String.Empty;
        }

        /// <summary>
        /// gets or sets the Job Identity
        /// </summary>
        [DataMember(Name = "Identity", Order = 1, IsRequired = false)]
        public JobActivityIdentity Identity { get; set; }

        /// <summary>
        /// gets or sets the Input, Output variables which are border ports, that is entering/output node <see cref="Agility.Sdk.Model.Nodes.Node"/>
        /// </summary>
        [DataMember(Name = "InputOutputVariables", Order = 2, IsRequired = false)]
        public InputOutputVariables InputOutputVariables { get; set; }

        /// <summary>
        /// gets or sets the ThreadpoolId
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1709:Correct spelling in method name", Justification = "For Now no change in method name")]
        [SuppressMessage("Microsoft.Naming", "CA1704:Correct spelling in method name", Justification = "For Now no change in method name")]
        [DataMember(Name = "ThreadpoolId", Order = 3, IsRequired = false)]
        public Int16 ThreadpoolId { get; set; }

        /// <summary>
        /// gets or sets the setting Xml string
        /// </summary>
        [DataMember(Name = "SettingsXml", Order = 4, IsRequired = false)]
        public String SettingsXml { get; set; }

        /// <summary>
        /// gets or sets HelpText
        /// </summary>
        [DataMember(Name = "HelpText", Order = 5, IsRequired = false)]
        public String HelpText { get; set; }

        /// <summary>
        /// gets or sets Priority
        /// </summary>
        [DataMember(Name = "Priority", Order = 6, IsRequired = false)]
        public Int16 Priority { get; set; }

        /// <summary>
        /// gets or sets DueDate
        /// </summary>
        [DataMember(Name = "DueDate", Order = 7, IsRequired = false)]
        public DateTime DueDate { get; set; }

        /// <summary>
        /// gets or sets Process
        /// </summary>
        [DataMember(Name = "Process", Order = 8, IsRequired = false)]
        public ProcessIdentity Process { get; set; }

        /// <summary>
        /// gets or sets ActivityType
        /// </summary>
        [DataMember(Name = "ActivityType", Order = 9, IsRequired = false)]
        public ActivityType ActivityType { get; set; }

        /// <summary>
        /// gets or sets AssociatedFile
        /// </summary>
        [DataMember(Name = "AssociatedFile", Order = 10, IsRequired = false)]
        public String AssociatedFile { get; set; }

        /// <summary>
        /// gets or sets CustomData
        /// </summary>
        [DataMember(Name = "CustomData", Order = 11, IsRequired = false)]
        public String CustomData { get; set; }

        /// <summary>
        /// gets or sets DotNetActivity
        /// </summary>
        [DataMember(Name = "DotNetActivity", Order = 12, IsRequired = false)]
        public DotNetActivity DotNetActivity { get; set; }

        /// <summary>
        /// gets or sets WebServiceActivity
        /// </summary>
        [DataMember(Name = "WebServiceActivity", Order = 13, IsRequired = false)]
        public WebServiceActivitySummary WebServiceActivity { get; set; }

        /// <summary>
        /// gets or sets DesignTimeType
        /// </summary>
        [DataMember(Name = "DesignTimeType", Order = 14, IsRequired = false)]
        public Int16 DesignTimeType { get; set; }

        /// <summary>
        /// gets or sets the ExpectedDurationInSeconds
        /// </summary>
        [DataMember(Name = "ExpectedDurationInSeconds", Order = 15, IsRequired = false)]
        public Int32 ExpectedDurationInSeconds { get; set; }
       
        /// <summary>
        /// gets or sets the parent process.(this is a subprocess if other than None)
        /// </summary>
        [DataMember(Name = "ParentProcess", Order = 16, IsRequired = false)]
        public ProcessIdentity ParentProcess { get; set; }

        /// <summary>
        /// gets or sets the AssociatedCaseId
        /// </summary>
        [DataMember(Name = "AssociatedCaseId", Order = 17, IsRequired = false)]
        public String AssociatedCaseId { get; set; }

        /// <summary>
        /// gets or sets the AssociatedCaseProcessIdentity
        /// </summary>
        [DataMember(Name = "AssociatedCaseProcessIdentity", Order = 18, IsRequired = false)]
        public ProcessIdentity AssociatedCaseProcessIdentity { get; set; }

        /// <summary>
        /// gets or sets CategoryId
        /// </summary>
        [DataMember(Name = "CategoryId", Order = 19, IsRequired = false)]
        public String CategoryId { get; set; }

        /// <summary>
        /// Gets or sets the extension data object.
        /// </summary>        
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// converts Sdk object to Core object.
        /// </summary>
        /// <returns>DalsaTix.Core.Model.Activities.JobActivity object</returns>
        public AgilityJobActivity ConvertToCoreModel() {
           
            // A new core object is built on each call. Identity, InputOutputVariables, Process,
            // ActivityType and ParentProcess are dereferenced without checks and must be non-null;
            // the remaining nested members are checked.
            AgilityJobActivity serviceModelJobActivity = new AgilityJobActivity();
            // The identity's fields are spread onto separate core properties; ActivityName from
            // the same identity is copied a few lines below.
            serviceModelJobActivity.JobId = this.Identity.JobId;
            serviceModelJobActivity.NodeId = this.Identity.NodeId;
            serviceModelJobActivity.EmbeddedProcessCount = this.Identity.EmbeddedProcessCount;
            serviceModelJobActivity.InputOutputVariables = this.InputOutputVariables.ConvertToCoreModel();
            serviceModelJobActivity.SettingsXml = this.SettingsXml;
            serviceModelJobActivity.ThreadpoolId = this.ThreadpoolId;
            serviceModelJobActivity.HelpText = this.HelpText;
            serviceModelJobActivity.Priority = this.Priority;
            // DueDate is copied as is; the constructor never sets it, so an untouched object sends
            // DateTime.MinValue.
            serviceModelJobActivity.DueDate = this.DueDate;
            serviceModelJobActivity.Process = this.Process.ConvertToCoreModel();
            // Only ActivityType.Value crosses over, cast directly to the core enum without a range
            // check.
            serviceModelJobActivity.ActivityType = (DalsaTix.Core.Model.Enumerations.ActivityType)this.ActivityType.Value;
            serviceModelJobActivity.AssociatedFile = this.AssociatedFile;
            serviceModelJobActivity.CustomData = this.CustomData;
            serviceModelJobActivity.ActivityName = this.Identity.ActivityName;         
            
            if (this.WebServiceActivity != null) {
                serviceModelJobActivity.WebServiceActivity = this.WebServiceActivity.ConvertToCoreModel();
            }
            if (this.DotNetActivity != null) {
                // The converted .NET activity is cast to the core DotNetActivity, so a different
                // returned type would throw InvalidCastException.
                serviceModelJobActivity.DotNetActivity = (AgilityDotNetActivity)this.DotNetActivity.ConvertToCoreModel();
            }
            serviceModelJobActivity.DesignTimeType = this.DesignTimeType;
            serviceModelJobActivity.ExpectedDurationInSeconds = this.ExpectedDurationInSeconds;
            serviceModelJobActivity.ParentProcess = this.ParentProcess.ConvertToCoreModel();
            serviceModelJobActivity.AssociatedCaseId = this.AssociatedCaseId;
            // Optional: the core property is left unset when this is null.
            if (this.AssociatedCaseProcessIdentity != null) {
                serviceModelJobActivity.AssociatedCaseProcessIdentity = this.AssociatedCaseProcessIdentity.ConvertToCoreModel();
            }
            // ExtensionData is not carried to the core object, so unknown members kept from
            // deserialization exist only on this object.
            serviceModelJobActivity.CategoryId = this.CategoryId;
            return serviceModelJobActivity;
        }

        /// <summary>
        /// converts from Core model to Sdk model object
        /// </summary>
        /// <param name="coreModelObject">DalsaTix.Core.Model.Activities.JobActivity object</param>
        public void ConvertFromCoreModel(AgilityJobActivity coreModelObject) {
            // Identity, InputOutputVariables, Process and ParentProcess are filled in place, so
            // they must already exist, which the constructor ensures.
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            this.Identity.JobId = coreModelObject.JobId;
            this.Identity.NodeId = coreModelObject.NodeId;
            this.Identity.EmbeddedProcessCount = coreModelObject.EmbeddedProcessCount;
            this.InputOutputVariables.ConvertFromCoreModel(coreModelObject.InputOutputVariables);
            this.SettingsXml = coreModelObject.SettingsXml;
            this.ThreadpoolId = coreModelObject.ThreadpoolId;
            this.HelpText = coreModelObject.HelpText;
            this.Identity.ActivityName = coreModelObject.ActivityName;
            this.CustomData = coreModelObject.CustomData;
            this.Priority = coreModelObject.Priority;
            this.DueDate = coreModelObject.DueDate;
            this.Process.ConvertFromCoreModel(coreModelObject.Process);
            // Unlike the other nested members, ActivityType is replaced with a new instance before
            // conversion.
            this.ActivityType = new ActivityType();
            this.ActivityType.ConvertFromCoreModel(coreModelObject.ActivityType);
            this.AssociatedFile = coreModelObject.AssociatedFile;
            // Optional members are replaced by fresh instances only when the core object has them;
            // a null core value leaves any existing value here untouched rather than clearing it.
            if (coreModelObject.WebServiceActivity != null) {
                this.WebServiceActivity = new WebServiceActivitySummary();
                this.WebServiceActivity.ConvertFromCoreModel(coreModelObject.WebServiceActivity);
            }
            if (coreModelObject.DotNetActivity != null) {
                this.DotNetActivity = new DotNetActivity();
                this.DotNetActivity.ConvertFromCoreModel(coreModelObject.DotNetActivity);
            }
            
            // Convert.ToInt16 narrows the core value to Int16 and throws OverflowException when it
            // lies outside -32768 to 32767, for example 40000.
            this.DesignTimeType = Convert.ToInt16(coreModelObject.DesignTimeType, CultureInfo.InvariantCulture);
            this.ExpectedDurationInSeconds = coreModelObject.ExpectedDurationInSeconds;
            // ParentProcess is converted in place unconditionally, relying on the instance the
            // constructor created.
            this.ParentProcess.ConvertFromCoreModel(coreModelObject.ParentProcess);
            this.AssociatedCaseId = coreModelObject.AssociatedCaseId;
            if (coreModelObject.AssociatedCaseProcessIdentity != null) {
                this.AssociatedCaseProcessIdentity = new ProcessIdentity();
                this.AssociatedCaseProcessIdentity.ConvertFromCoreModel(coreModelObject.AssociatedCaseProcessIdentity);
            }
            this.CategoryId = coreModelObject.CategoryId;
        }
    }
}
