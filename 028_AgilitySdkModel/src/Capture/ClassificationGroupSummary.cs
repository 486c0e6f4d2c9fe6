using System;
using System.Runtime.Serialization;
using Agility.Common.Validation;
using SdkResource = Agility.Sdk.Model.Resources;
using SdkCapture = Agility.Sdk.Model.Capture;
using SdkCM = Agility.Sdk.Model.Capture;
using coreCM = DalsaTix.Core.Model.Capture;
using coreEnum = DalsaTix.Core.Model.Enumerations;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;

namespace Agility.Sdk.Model.Capture
{
    /// <summary>
    /// Summary information about a <see cref="ClassificationGroup">ClassificationGroup</see>.
    /// </summary>
    /// <remarks>
    /// <para>
    ///   <paramref>
    ///   This object is used in conjunction with the Student Loan Plus sample implementation.
    ///   </paramref>
    /// </para>
    /// </remarks>
    /// <example>
    /// <para>
    ///   <paramref>
    ///     The following is an example of a ClassificationGroupSummary data object represented in JSON.
    ///   </paramref>
    /// </para>
    /// <code>
    ///   {
    ///     "LastModifiedBy":
    ///       {
    ///         "Id":"Admin",
    ///         "Type":"User",
    ///         "Name":"Administrator"
    ///       },	
    ///       "LastModifiedDate":"/Date(1094540383011)/",
    ///       "Identity":
    ///        {
    ///           "Id":"fff039d8-fc4b-4e82-a1b9-cf3c84707c54",
    ///           "Version":2,
    ///           "Name":"Account Opening Documents"
    ///        },
    ///       "LockedBy":null,
    ///       "LockedByModule":0	
    ///     }
    /// </code>
    /// <para>
    ///   <paramref>
    ///   To interact with SOAP and REST interfaces the ClassificationGroupInfo object must be
    ///   represented in a format that both the client and services can communicate.  A TaldeRo 
    ///   service is primarily written in C#, therefore the ClassificationGroupInfo object is converted into a C# 
    ///   object called ClassificationGroupInfo.  Below is an example of a C# 
    ///   identity structure represented as a string.
    ///   </paramref>
    /// </para>
    /// <code>
    ///   ClassificationGroupSummary clfgInfo = new ClassificationGroupSummary();
    ///   
    ///   Resource resource = new Resource();
    ///   resource.Id = "Admin";
    ///   resource.Type = ResourceType.User;
    ///   resource.Name = "Administrator";
    ///   clfgInfo.LastModifiedBy = resource;
    ///   
    ///   clfgInfo.LastModifiedDate = DateTime.Now;
    ///   
    ///   ClassificationGroupIdentity clfgId = new ClassificationGroupIdentity();
    ///   clfgId.Id = "fff039d8-fc4b-4e82-a1b9-cf3c84707c54";
    ///   clfgId.Version = 2;
    ///   clfgId.Name = "Account Opening Documents";
    ///   clfgInfo.Identity = clfgId;
    ///   
    ///   clfgInfo.LockedBy = null;
    ///   clfgInfo.LockedByModule = TransConfModule.UnknownTransConfModule;
    /// </code>
    /// </example>
    [DataContract(Name = "ClassificationGroupSummary", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class ClassificationGroupSummary : IExtensibleDataObject, ICoreModelConvertible<coreCM.ClassificationGroupSummary> 
    {
        /// <summary>
        /// The constructor for <see cref="ClassificationGroupSummary"/> sets the appropriate initial values.
        /// </summary>
        public ClassificationGroupSummary()
        {
            // Every member starts non-null here. Unlike ClassificationGroup, LockedBy is an empty
            // ResourceIdentity rather than null.
            this.Identity = new SdkCapture.ClassificationGroupIdentity();
            // Because LockedBy is non-null, ConvertToCoreModel sends it together with
            // LockedByModule unless a caller sets it to null first.
            this.LockedBy = new SdkResource.ResourceIdentity();
            this.LockedByModule = 0;
            this.LastModifiedBy = new SdkResource.ResourceIdentity();
            // This is local time at construction. ConvertToCoreModel copies
            // LastModifiedDate to the core object.
            this.LastModifiedDate = DateTime.Now;
        }

        /// <summary>
        /// Gets or sets a <see cref="SdkCapture.ClassificationGroupIdentity">ClassificationGroupIdentity</see> object that 
        /// identifies the classification group in the system.
        /// </summary>
        /// <remarks>
        /// The property is initialized to an empty <see cref="SdkCapture.ClassificationGroupIdentity">ClassificationGroupIdentity</see> instance to ensure it has a value.
        /// </remarks>
        [DataMember(Name = "Identity", Order = 1, IsRequired = false)]
        public SdkCapture.ClassificationGroupIdentity Identity { get; set; }

        /// <summary>
        /// Gets or sets a <see cref="SdkResource.ResourceIdentity">ResourceIdentity</see> object that identifies the 
        /// entity that has the <see cref="ClassificationGroup">ClassificationGroup</see> locked.
        /// </summary>
        /// <remarks>
        /// If the <see cref="ClassificationGroup">ClassificationGroup</see> is not locked the property will be null.
        /// </remarks>
        [DataMember(Name = "LockedBy", Order = 2, IsRequired = false)]
        public SdkResource.ResourceIdentity LockedBy { get; set; }

        /// <summary>
        /// Gets or sets a <see cref="coreEnum.TransConfModule">TransConfModule</see> that represents the module 
        /// responsible for a <see cref="ClassificationGroup">ClassificationGroup</see> being locked.
        /// </summary>
        /// <remarks>
        /// If the <see cref="ClassificationGroup">ClassificationGroup</see> is not locked this should contain the default value of zero.
        /// </remarks>
        [DataMember(Name = "LockedByModule", Order = 3, IsRequired = false)]
        public short LockedByModule { get; set; }

        /// <summary>
        /// Gets or sets a <see cref="SdkResource.ResourceIdentity">ResourceIdentity</see> object that identifies who last modified 
        /// the <see cref="ClassificationGroup">ClassificationGroup</see>.
        /// </summary>
        /// <remarks>
        /// The property is initialized to an empty <see cref="SdkResource.ResourceIdentity">ResourceIdentity</see> instance to ensure it has a value.
        /// </remarks>
        [DataMember(Name = "LastModifiedBy", Order = 4, IsRequired = false)]
        public SdkResource.ResourceIdentity LastModifiedBy { get; set; }

        /// <summary>
        /// Gets or sets a value that represents when the <see cref="ClassificationGroup">ClassificationGroup</see> was last updated.
        /// </summary>
        /// <remarks>
        /// The property defaults to the datetime the <see cref="ClassificationGroupSummary">ClassificationGroupSummary</see> object was created.
        /// </remarks>
        [DataMember(Name = "LastModifiedDate", Order = 5, IsRequired = false)]
        public DateTime LastModifiedDate { get; set; }

        /// <summary>
        /// Gets or sets a <see cref="coreEnum.SourceControlItemStatus">SourceControlItemStatus</see> that represents the enumeation that represents 
        /// the status of an item within a source control project.
        /// </summary>
        [DataMember(Name = "SourceControlStatus", Order = 6, IsRequired = false)]
        public short SourceControlStatus { get; set; }

        /// <summary>
        /// Gets or sets a flag indicating if the <see cref="ClassificationGroup">ClassificationGroup</see> is part of a shared project.
        /// </summary>
        [DataMember(Name = "IsSharedProject", Order = 7, IsRequired = false)]
        public bool IsSharedProject { get; set; }

        /// <summary>
        /// This field is used to allow a class decorated with the <see cref="DataContractAttribute">DataContractAttribute</see>
        /// to forward compatible with additional data being sent from a client that has a newer schema.
        /// </summary>
        /// <value>
        /// An <see cref="ExtensionDataObject">ExtensionDataObject</see> instance.
        /// </value>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// This method converts the ClassificationGroupSummary to the CoreClassificationGroupSummary model.
        /// </summary>
        /// <returns>
        /// A CoreClassificationGroupSummary model is returned.
        /// </returns>
        public coreCM.ClassificationGroupSummary ConvertToCoreModel()
        {
            coreCM.ClassificationGroupSummary coreModelObject = new coreCM.ClassificationGroupSummary();
            // Throws NullReferenceException if Identity has been set to null.
            coreModelObject.Identity = this.Identity.ConvertToCoreModel();
            // Unchecked cast, like LockedByModule below: a number with no matching member passes
            // through unchanged.
            coreModelObject.SourceControlStatus = (coreEnum.SourceControlItemStatus)this.SourceControlStatus;

            // The module is sent only with a lock owner; with a null LockedBy both are left unset
            // on the core object.
            if (this.LockedBy != null)
            {
                coreModelObject.LockedBy = this.LockedBy.ConvertToCoreModel();
                coreModelObject.LockedByModule = (coreEnum.TransConfModule)this.LockedByModule;
            }

            // A null LastModifiedBy leaves the core member unassigned.
            if (this.LastModifiedBy != null)
                coreModelObject.LastModifiedBy = this.LastModifiedBy.ConvertToCoreModel();

            coreModelObject.LastModifiedDate = this.LastModifiedDate;
            coreModelObject.IsSharedProject = this.IsSharedProject;

            return coreModelObject;
        }

        /// <summary>
        /// This method converts the CoreClassificationGroupSummary model to the ClassificationGroupSummary.
        /// </summary>
        /// <returns>
        /// A ClassificationGroupSummary model is returned.
        /// </returns>
        public void ConvertFromCoreModel(coreCM.ClassificationGroupSummary coreModelObject)
        {
            // Throws before any member changes when the argument is null.
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            // Converts into the existing Identity, which must be non-null.
            this.Identity.ConvertFromCoreModel(coreModelObject.Identity);
            this.SourceControlStatus = (short)coreModelObject.SourceControlStatus;

            // When the core object has no lock owner, LockedBy and LockedByModule keep their
            // current values. A freshly constructed summary therefore keeps its empty LockedBy.
            if (coreModelObject.LockedBy != null)
            {
                // Recreated only when null. Otherwise the current instance is overwritten in
                // place, which also changes any other object holding it.
                if (null == this.LockedBy)
                    this.LockedBy = new SdkResource.ResourceIdentity();
                this.LockedBy.ConvertFromCoreModel(coreModelObject.LockedBy);
                this.LockedByModule = (short)coreModelObject.LockedByModule;
            }

            if (coreModelObject.LastModifiedBy != null)
            {
                if (null == this.LastModifiedBy)
                    this.LastModifiedBy = new SdkResource.ResourceIdentity();
                this.LastModifiedBy.ConvertFromCoreModel(coreModelObject.LastModifiedBy);
            }

            // DateTime.MinValue from the core object is treated as no date and replaced by the
            // current local time. Converting the same core object twice can therefore give two
            // different dates.
            if(coreModelObject.LastModifiedDate == DateTime.MinValue)
                this.LastModifiedDate = DateTime.Now;
            else
                this.LastModifiedDate = coreModelObject.LastModifiedDate;
            this.IsSharedProject = coreModelObject.IsSharedProject;
        }
    }
}
