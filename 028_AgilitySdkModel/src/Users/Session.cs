namespace Agility.Sdk.Model.Users
{
    using System.Runtime.Serialization;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// Represents information about the current user session
    /// </summary>
    [DataContract(Name = "Session", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class Session : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Users.Session>
    {
        /// <summary>
        /// Backing field for IsValid. The getter recomputes it from SessionId on every read, so a
        /// value stored through the setter only lasts until the next read.
        /// </summary>
        private bool isValid;

        /// <summary>
        /// Unique identifier (per server) of the session
        /// </summary>
        [DataMember(Name = "SessionId", Order = 0, IsRequired = false)]
        public string SessionId { get; set; }

        /// <summary>
        /// Resource identifier assigned to the user/resource associated with the session
        /// </summary>
        [DataMember(Name = "ResourceId", Order = 1, IsRequired = false)]
        public string ResourceId { get; set; }

        /// <summary>
        /// User/resource name associated with the session
        /// </summary>
        [DataMember(Name = "DisplayName", Order = 2, IsRequired = false)]
        public string DisplayName { get; set; }

        /// <summary>
        /// Gets a value indicating whether the current session is valid
        /// </summary>
        [DataMember(Name = "IsValid", Order = 3, IsRequired = false)]
        public bool IsValid
        {
            // IsValid is derived, whatever was last assigned. It is true exactly when SessionId is
            // neither null nor empty, so a session whose SessionId is "" reads as invalid.
            get
            {
                this.isValid = !string.IsNullOrEmpty(this.SessionId);
                return this.isValid;
            }

            // The data contract serializer needs a set accessor on a data member. The value
            // assigned here is not what the getter returns.
            set
            {
                this.isValid = value;
            }
        }

        /// <summary>
        /// Gets or sets information regarding the state of logon process
        /// </summary>
        [DataMember(Name = "LogonState", Order = 4, IsRequired = false)]
        public LogonState LogonState { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether existing session was used
        /// </summary>
        [DataMember(Name = "UsingExistingSession", Order = 5, IsRequired = false)]
        public bool UsingExistingSession { get; set; }

        /// <summary>
        /// Gets or sets the ExtensionData.
        /// </summary>
        /// <value>The extension data.</value>
        public ExtensionDataObject ExtensionData { get; set; }

        #region ICoreModelConvertible<Session> Members

        /// <summary>
        /// Converts to core model.
        /// </summary>
        /// <returns>The core model</returns>
        public DalsaTix.Core.Model.Users.Session ConvertToCoreModel()
        {
            DalsaTix.Core.Model.Users.Session targetModel = new DalsaTix.Core.Model.Users.Session();
            targetModel.SessionId = this.SessionId;
            targetModel.ResourceId = this.ResourceId;
            targetModel.DisplayName = this.DisplayName;

            if (targetModel.LogonState != null)
            {
                if (this.LogonState == null)
                {
                    this.LogonState = new LogonState();
                }

                targetModel.LogonState = this.LogonState.ConvertToCoreModel();
            }

            targetModel.UsingExistingSession = this.UsingExistingSession;

            return targetModel;
        }

        /// <summary>
        /// Converts from core model.
        /// </summary>
        /// <param name="coreModelObject">The source model.</param>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Users.Session coreModelObject)
        {
            // Throws on a null source before any field is copied, so a failed call leaves this
            // instance untouched.
            Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            this.SessionId = coreModelObject.SessionId;
            this.ResourceId = coreModelObject.ResourceId;
            this.DisplayName = coreModelObject.DisplayName;

            // A null LogonState on the source keeps the current LogonState rather than clearing
            // it.
            if (coreModelObject.LogonState != null)
            {
                if (this.LogonState == null)
                {
                    // Created on demand so the nested conversion has an instance to fill.
                    this.LogonState = new LogonState();
                }

                this.LogonState.ConvertFromCoreModel(coreModelObject.LogonState);
            }

            this.UsingExistingSession = coreModelObject.UsingExistingSession;
        }

        #endregion
    }
}
