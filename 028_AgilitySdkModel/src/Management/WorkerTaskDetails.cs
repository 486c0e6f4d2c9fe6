namespace Agility.Sdk.Model.Management
{
    #region Namespaces
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.Serialization;
    using System;

    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;
    using Core = DalsaTix.Core.Model;  
    #endregion

    /// <summary>
    /// Represents the details of a worker task.
    /// </summary>
    [DataContract(Name = WorkerTaskDetails.DataContractName, Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class WorkerTaskDetails : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Management.WorkerTaskDetails>
    {
        #region Constructors.

        /// <summary>
        /// Initializes a new instance of the <see cref="WorkerTaskDetails"/> class.
        /// </summary>		
        [SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors", MessageId = "Agility.Sdk.Model.Server.WorkerTaskIdentity.#.ctor()")]
        public WorkerTaskDetails()
        {
            // WorkerTaskIdentity is created here because both conversions use it without a null
            // check. Assigning null makes them throw NullReferenceException.
            this.WorkerTaskIdentity = new Agility.Sdk.Model.Server.WorkerTaskIdentity();
        }

        #endregion

        #region Constants.

        /// <summary>
        /// The WorkerTaskDetails for class.
        /// </summary>
        private const string DataContractName = "WorkerTaskDetails";

        #endregion

        #region ICoreModelConvertible<T> Members.

        /// <summary>
        /// Gets or sets the WorkerTaskIdentity.
        /// </summary>
        [DataMember(Name = "WorkerTaskIdentity", Order = 0, IsRequired = false)]
        public Agility.Sdk.Model.Server.WorkerTaskIdentity WorkerTaskIdentity
        {
            get; 
            set;
        }

        /// <summary>
        /// Gets or sets the created date value.
        /// </summary>
        [DataMember(Name = "CreatedDateTime", Order = 1, IsRequired = false)]
        public Nullable<DateTime> CreatedDateTime
        {
            // Nullable, so a missing date stays null through both conversions instead of becoming
            // DateTime.MinValue.
            get;
            set;
        } 
        
        /// <summary>
        /// Gets or sets the completed date value.
        /// </summary>
        [DataMember(Name = "CompletedDateTime", Order = 2, IsRequired = false)]
        public Nullable<DateTime> CompletedDateTime
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the taken date value.
        /// </summary>
        [DataMember(Name = "TakenDateTime", Order = 3, IsRequired = false)]
        public Nullable<DateTime> TakenDateTime
        {
            get;
            set;
        }

        /// <summary>
        /// Keeps members this contract does not declare, so they are written back out when the
        /// object is serialized again.
        /// </summary>
        public ExtensionDataObject ExtensionData
        {
            get; 
            set;
        }

        /// <summary>
        /// Converts an object of type WorkerTaskDetails that exposes to the SDK to an object 
        /// of corresponding type that can be consumed by the server's business layer.
        /// </summary>
        /// <returns>
        /// Returns the converted server object that can be consumed by the server's business layer.
        /// </returns>
        public DalsaTix.Core.Model.Management.WorkerTaskDetails ConvertToCoreModel()
        {
            // The dates are copied as is. Nothing here requires created, taken and completed to be
            // in time order.
            var returnValue = new DalsaTix.Core.Model.Management.WorkerTaskDetails()
            {
                WorkerTaskIdentity = this.WorkerTaskIdentity.ConvertToCoreModel(), 
                CreatedDateTime = this.CreatedDateTime,
                TakenDateTime = this.TakenDateTime,
                CompletedDateTime = this.CompletedDateTime
            };
            
            return returnValue;
        }

        /// <summary>
        /// Converts an object of type WorkerTaskDetails that is consumed by the server's business layer
        /// to an object of corresponding type that can be used by the SDK.
        /// </summary>
        /// <param name="coreModelObject">
        /// The server object to convert and use for initializing the SDK object.
        /// </param>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Management.WorkerTaskDetails coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            // WorkerTaskIdentity is filled in place. The server's identity is passed on without a
            // null check here.
            this.WorkerTaskIdentity.ConvertFromCoreModel(coreModelObject.WorkerTaskIdentity);
            this.CreatedDateTime = coreModelObject.CreatedDateTime;            
            this.TakenDateTime = coreModelObject.TakenDateTime;            
            this.CompletedDateTime = coreModelObject.CompletedDateTime;
        }
        #endregion
    }
}
