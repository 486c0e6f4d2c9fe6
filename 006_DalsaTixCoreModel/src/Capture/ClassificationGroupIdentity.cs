/*
 * Identifies a classification group by id, name and version, and can fill in a missing id on
 * demand by asking the capture configuration service to look the group up. The Id getter does that
 * lookup only while AutomaticallyPopulate is true, the stored id is empty and a name is set. The
 * serialization callbacks work with this. Serializing switches the lookup off first, and
 * deserializing resets all fields to their defaults before the transferred members are applied.
 */
using System;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using DalsaTix.Common.Logging;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Interfaces.Services;
using System.Globalization;

namespace DalsaTix.Core.Model.Capture
{
    [DataContract]
    [DebuggerDisplay("Name = {Name}, Id = {Id}")]
    public class ClassificationGroupIdentity
    {
        /// <summary>
        /// Starts as null, but the constructor's Initialize sets it to an empty string, which the
        /// getter treats as not yet resolved.
        /// </summary>
        private string id = null;
        private bool automaticallyPopulate = true;

        #region Constructor
        /// <summary>
        /// Initializes a new instance of the <see cref="ClassificationGroupIdentity"/> class.
        /// </summary>
        public ClassificationGroupIdentity()
        {
            this.Initialize();
        }

        #endregion
        #region Public Properties
        /// <summary>
        /// Gets or sets the id.
        /// </summary>
        /// <value>The id.</value>
        [SuppressMessage("Microsoft.Naming", "CA2204:Literals should be spelled correctly", MessageId = "ClassificationGroupIdentity", Justification = "ok")]
        [SuppressMessage("Microsoft.Naming", "CA2204:Literals should be spelled correctly", MessageId = "automaticallyPopulate", Justification = "ok")]
        [SuppressMessage("Microsoft.Globalization", "CA1303:Do not pass literals as localized parameters", MessageId = "DalsaTix.Common.Logging.Logger.LogMessage(System.String,DalsaTix.Common.Logging.LogCategory)"
            , Justification = "ok")]
        [DataMember]
        public string Id
        {
            get
            {
                // For example, with Name set and id empty, the getter calls the service, passing
                // the system session id and this identity. With an empty Name, it returns the
                // empty id without any call.
                if (this.automaticallyPopulate && string.IsNullOrEmpty(this.id) && !string.IsNullOrEmpty(this.Name))
                {
                    Logger.LogMessage("ClassificationGroupIdentity.Id - get Id via automaticallyPopulate", LogCategory.Status);
                    using (CoreServiceChannelFactory<ICaptureConfigurationService> channelFactory = CoreServicesCommunicator.CreateCoreCaptureConfigurationServiceChannelFactory())
                    {
                        ClassificationGroupIdentity identity = channelFactory.CreateChannel()
                                                .GetClassificationGroupIdentity(
                                                GlobalSettings.SystemSessionId,
                                                this
                                                );
                        // Only a non-null returned id is stored. If the service yields no id, or
                        // an empty one, the field stays empty and every later read repeats the
                        // call.
                        if (identity.Id != null)
                        {
                            this.id = identity.Id;
                        }
                    }
                }
                return this.id;
            }
            set
            {
                this.id = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [automatically populate].
        /// </summary>
        /// <value>
        /// 	<c>true</c> if [automatically populate]; otherwise, <c>false</c>.
        /// </value>
        [DataMember]
        public bool AutomaticallyPopulate
        {
            get { return this.automaticallyPopulate; }
            set { this.automaticallyPopulate = value; }
        }

        /// <summary>
        /// Gets or sets the version.
        /// </summary>
        /// <value>The version.</value>
        [DataMember]
        public double Version
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        /// <value>The name.</value>
        [DataMember]
        public string Name
        {
            get;
            set;
        }

        #endregion

        /// <summary>
        /// Returns a <see cref="System.String"/> that represents this instance.
        /// </summary>
        /// <returns>
        /// A <see cref="System.String"/> that represents this instance.
        /// </returns>
        public override string ToString()
        {
            // Uses the id field rather than the Id property, so formatting never starts a service
            // call.
            return string.Format(CultureInfo.InvariantCulture, "Id:{0}, Name:{1}, Version:{2}", this.id, this.Name, this.Version);
        }

        #region Serialization Methods
        /// <summary>
        /// Serialization callbacks run before any member is read. So reading the Id data member
        /// cannot start a lookup, and AutomaticallyPopulate is written out as false. The flag stays
        /// false on this instance afterwards, which also stops later Id reads from auto-populating.
        /// </summary>
        [OnSerializing]
        private void OnSerializing(StreamingContext context)
        {
            // Set automaticallyPopulate to false before serialization.
            this.automaticallyPopulate = false;
        }

        private void Initialize()
        {
            this.automaticallyPopulate = true;
            // Assigning through the Id setter only stores the value; it does not run the getter's
            // lookup.
            this.Id = string.Empty;
            this.Version = 0.0;
            this.Name = string.Empty;
        }

        /// <summary>
        /// DataContractSerializer does not run constructors, so this sets the same defaults the
        /// constructor would, and the deserialized members then overwrite them.
        /// </summary>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            this.Initialize();
        }
        #endregion
    }
}
