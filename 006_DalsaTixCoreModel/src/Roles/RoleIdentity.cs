/*
 * Serializable identity of a role (id, name, display name, scope) whose Id can fill itself in
 * lazily. When AutomaticallyPopulate is on, Id is empty and Name is set, reading Id asks the
 * process service for the matching identity and stores its Id. The serialization callbacks switch
 * this off before writing and reset all fields before reading. As a result, serializing never
 * triggers a service call and a deserialized copy starts with lookups off.
 */
using System;
using System.Globalization;
using System.Runtime.Serialization;
using DalsaTix.Common;
using DalsaTix.Common.Logging;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Interfaces.Services;

namespace DalsaTix.Core.Model.Roles
{
    [Serializable]
    [System.Runtime.Serialization.DataContract]
    public class RoleIdentity
    {
        private string id = string.Empty;
        private string name = string.Empty;
        private string displayName = string.Empty;
        private Int16 scope;
        /// <summary>
        /// The constructor's call to Initialize overrides this true initializer, so a new instance
        /// starts with lookups off until AutomaticallyPopulate is set.
        /// </summary>
        private bool automaticallyPopulate = true;

        public RoleIdentity()
        {
            Initialize();
        }

        [System.Runtime.Serialization.DataMember]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA2204:Literals should be spelled correctly", MessageId = "automaticallyPopulate", Justification = "This is required for logging")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Globalization", "CA1303:Do not pass literals as localized parameters", MessageId = "DalsaTix.Common.Logging.Logger.LogMessage(System.String,DalsaTix.Common.Logging.LogCategory)", Justification = "This is required for logging")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA2204:Literals should be spelled correctly", MessageId = "RoleIdentity", Justification = "This is required for logging")]
        public string Id
        {
            get
            {
                // If the service returns null or an empty id, id stays empty and every later read
                // calls the service again.
                if ((automaticallyPopulate) && (string.IsNullOrEmpty(id)) && (!string.IsNullOrEmpty(name)))
                {
                    Logger.LogMessage("RoleIdentity.Id - get Id via automaticallyPopulate");
                    using (CoreServiceChannelFactory<IProcessService> ps = CoreServicesCommunicator.CreateCoreProcessServiceChannelFactory())
                    {
                        RoleIdentity identity = ps.CreateChannel().GetRoleIdentity(GlobalSettings.SystemSessionId, this);
                        if (identity != null)
                            Id = identity.Id;
                    }
                }

                return id;
            }
            set
            {
                id = value;
            }
        }

        /// <summary>
        /// This is not a data member, so it is never sent; the receiving side gets false from
        /// OnDeserializing.
        /// </summary>
        public bool AutomaticallyPopulate
        {
            get
            {
                return automaticallyPopulate;
            }
            set
            {
                automaticallyPopulate = value;
            }

        }

        [System.Runtime.Serialization.DataMember]
        public string Name
        {
            get
            {
                return name;
            }
            set
            {
                name = value;
            }

        }

        [System.Runtime.Serialization.DataMember]
        public string DisplayName
        {
            get
            {
                return displayName;
            }
            set
            {
                displayName = value;
            }

        }

        [System.Runtime.Serialization.DataMember]
        public Int16 Scope
        {
            get
            {
                return scope;
            }
            set
            {
                scope = value;
            }
        }

        public override string ToString()
        {
            // Uses the id field rather than the Id property so that formatting never starts a
            // service lookup.
            return string.Format(CultureInfo.InvariantCulture, "Id:{0}, Name:{1}, DisplayName:{2}, AutomaticallyPopulate:{3}, Scope:{4}", id, Name, DisplayName, AutomaticallyPopulate, Scope);
        }

        private void Initialize()
        {
            id = string.Empty;
            name = string.Empty;
            displayName = string.Empty;
            scope = 0;
            automaticallyPopulate = false;
        }

        [OnSerializing]
        private void OnSerializing(StreamingContext context)
        {
            // The serializer reads Id through its getter, so turning lookups off here keeps
            // serialization from calling the service. The flag stays off on this instance
            // afterwards.
            automaticallyPopulate = false;
        }

        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            // The data-contract serializer runs no constructor or field initializers, so this
            // gives non-data-member fields and any members missing from the payload the same
            // defaults a new instance has.
            Initialize();
        }
    }
}
