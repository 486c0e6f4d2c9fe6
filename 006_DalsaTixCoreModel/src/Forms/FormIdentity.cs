/*
 * Identifies a form by id, name and version, and can fill in a missing id from the name. When
 * AutomaticallyPopulate is on, the id is empty and a Name is set, reading Id asks the core form
 * service for the identity and caches the returned id. Serialization turns the flag off first, so
 * writing Id out never calls the service. Deserialization resets the flag and the id before the
 * stored values are applied.
 */
namespace DalsaTix.Core.Model.Forms
{
    using DalsaTix.Common.Logging;
    using DalsaTix.Core.Model.Interfaces.Services;
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.Runtime.Serialization;

    [DataContract]
    public class FormIdentity
    {
        /// <summary>
        /// Backing field for Id. ToString reads it directly, so formatting never starts the service
        /// lookup.
        /// </summary>
        private string id;
        private bool automaticallyPopulate = true;

        /// <summary>
        /// Does not call Initialize; the field initializer leaves automatic population on, and the
        /// given id is stored as passed.
        /// </summary>
        public FormIdentity(string id)
        {
            this.Id = id;
        }

        /// <summary>
        /// Starts with an empty id and automatic population on, so the id is looked up once a Name
        /// is set and Id is read.
        /// </summary>
        public FormIdentity()
        {
            this.Initialize();
        }

        #region Public Properties

        [DataMember]
        [SuppressMessage("Microsoft.Naming", "CA2204:Literals should be spelled correctly", MessageId = "automaticallyPopulate", Justification = "This is required for logging")]
        [SuppressMessage("Microsoft.Globalization", "CA1303:Do not pass literals as localized parameters", MessageId = "DalsaTix.Common.Logging.Logger.LogMessage(System.String,DalsaTix.Common.Logging.LogCategory)", Justification = "This is required for logging")]
        [SuppressMessage("Microsoft.Naming", "CA2204:Literals should be spelled correctly", MessageId = "FormIdentity", Justification = "This is required for logging")]
        public string Id
        {
            get
            {
                // All three conditions must hold. For example, Name "Invoice" with id "" starts a
                // lookup, while a non-empty id or an empty Name skips it.
                if (this.automaticallyPopulate && string.IsNullOrEmpty(this.id) && !string.IsNullOrEmpty(this.Name))
                {
                    Logger.LogMessage("FormIdentity.Id - get Id via automaticallyPopulate", LogCategory.Trace);

                    // The using block disposes the channel factory when the lookup ends, whether
                    // it succeeds or throws.
                    using (var coreServicesChannelFactory = CoreServicesCommunicator.CreateCoreFormServiceChannelFactory())
                    {
                        var result = coreServicesChannelFactory.CreateChannel().GetFormIdentity(GlobalSettings.SystemSessionId, this);
                        // A null result leaves the id empty, so the next read of Id repeats the
                        // service call.
                        if (result != null)
                        {
                            this.id = result.id;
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

        [DataMember]
        public bool AutomaticallyPopulate
        {
            get
            {
                return this.automaticallyPopulate;
            }

            set
            {
                this.automaticallyPopulate = value;
            }
        }

        [DataMember]
        public string Name
        {
            get;
            set;
        }

        [DataMember]
        public double Version
        {
            get;
            set;
        }
        #endregion Public Properties

        #region Public Methods

        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "Id:{0}, Name:{1}, Version:{2}, AutomaticallyPopulate:{3}", this.id, this.Name, this.Version, this.AutomaticallyPopulate);
        }
        #endregion Public Methods

        #region Private Methods

        [OnSerializing]
        private void OnSerializing(StreamingContext context)
        {
            // Runs before members are written, so the Id getter read during serialization skips
            // the lookup and AutomaticallyPopulate is written as false. The flag also stays false
            // on this instance afterwards.
            this.automaticallyPopulate = false;
        }

        private void Initialize()
        {
            this.automaticallyPopulate = true;
            this.id = string.Empty;
        }

        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            // Constructors are not run on deserialization, so this restores the
            // default-constructor state. Stored Id and AutomaticallyPopulate values then overwrite
            // it.
            this.Initialize();
        }
        #endregion Private Methods
    }
}
