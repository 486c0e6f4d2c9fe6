/*
 * Identifies an alert definition by id and name, and lets the id be resolved from the name on
 * demand. Reading Id while automatic population is on, the id is empty and the name is set makes
 * one call to the core business event service. A match overwrites both id and name. With no match
 * the id stays empty, so every later read calls the service again. Serializing the instance
 * switches population off first, so the serializer's own read of Id makes no service call.
 */
using System;
using System.Globalization;
using System.Runtime.Serialization;

using DalsaTix.Common;
using DalsaTix.Common.Logging;
using DalsaTix.Core.Model.Interfaces.Services;
using DalsaTix.Core.Model.Factories;

namespace DalsaTix.Core.Model.BusinessEvents
{
    [DataContract]
    public class AlertDefinitionIdentity
    {
        private string id;
        private string name;

        #region Public Properties

        [DataMember]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA2204:Literals should be spelled correctly", MessageId = "automaticallyPopulate", Justification = "This is required for logging")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Globalization", "CA1303:Do not pass literals as localized parameters", MessageId = "DalsaTix.Common.Logging.Logger.LogMessage(System.String,DalsaTix.Common.Logging.LogCategory)", Justification = "This is required for logging")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA2204:Literals should be spelled correctly", MessageId = "AlertDefinitionIdentity", Justification = "This is required for logging")]
        public string Id
        {
            get
            {
                // All three conditions are needed: the lookup key is the name, and a known id or
                // disabled population skips the remote call.
                if (automaticallyPopulate && String.IsNullOrEmpty(this.id) && !String.IsNullOrEmpty(this.name))
                {
                    DalsaTix.Common.Logging.Logger.LogMessage("AlertDefinitionIdentity.Id - get Id via automaticallyPopulate");

                    using (var channelFactory = CoreServicesCommunicator.CreateCoreBusinessEventServiceChannelFactory())
                    {
                        var proxy = channelFactory.CreateChannel();

                        // The whole identity goes to the service under the global system session,
                        // and the result is trusted for both fields.
                        var found = proxy.GetAlertDefinitionIdentity(GlobalSettings.SystemSessionId, this);
                        if (found != null)
                        {
                            this.id = found.Id;
                            this.name = found.Name;
                        }
                    }
                }
                // Returns null or empty when the lookup found nothing or was never attempted.
                return this.id;
            }
            set { this.id = value; }
        }

        [DataMember]
        public String Name
        {
            get { return this.name; }
            set { this.name = value; }
        }

        /// <summary>
        /// This field is not a data member, and DataContractSerializer runs no field initializers,
        /// so deserialized instances start with it false.
        /// </summary>
        bool automaticallyPopulate = true;
        public bool AutomaticallyPopulate
        {
            get { return automaticallyPopulate; }
            set { automaticallyPopulate = value; }
        }
        #endregion

        #region Constructors
        #endregion

        #region Public Methods
        public override string ToString()
        {
            // Reads the id field directly rather than the Id property, so formatting never
            // triggers a service lookup.
            return String.Format(CultureInfo.InvariantCulture, "Id:{0}, Name:{1}, AutomaticallyPopulate:{2}", this.id, this.Name, this.AutomaticallyPopulate);
        }

        [OnSerializing()]
        void OnSerializing(StreamingContext context)
        {
            // This change persists on the source instance, so after one serialization its Id
            // getter no longer looks anything up.
            automaticallyPopulate = false;
        }

        #endregion
    }

}
