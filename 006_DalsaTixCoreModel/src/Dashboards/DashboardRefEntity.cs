/*
 * Identifies a dashboard by Id and Name, and can fill a missing Id by asking the dashboard service
 * for the identity that matches this name. The lookup happens lazily inside the Id getter and only
 * while AutomaticallyPopulate is true. Serialization switches that flag off, so writing the object
 * never triggers a service call.
 */
namespace DalsaTix.Core.Model.Dashboards
{
    using System;
    using System.Runtime.Serialization;
    using System.ServiceModel;

    using DalsaTix.Common.Logging;
    using DalsaTix.Common.Utilities;
    using DalsaTix.Core.Model.Factories;
    using DalsaTix.Core.Model.Interfaces.Services;

    [DataContract]
    public class DashboardRefEntity
    {
        string id;
        /// <summary>
        /// Starts true for constructed instances. It is not a data member, so a serializer that
        /// skips constructors and field initializers, such as DataContractSerializer, leaves it
        /// false on deserialized copies.
        /// </summary>
        bool automaticallyPopulate = true;

        public DashboardRefEntity()
        {
            this.Initialize();
        }

        public DashboardRefEntity(string name)
            : this()
        {
            this.Name = name;
        }

        [DataMember]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA2204:Literals should be spelled correctly", MessageId = "automaticallyPopulate", Justification = "This is required for logging")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Globalization", "CA1303:Do not pass literals as localized parameters", MessageId = "DalsaTix.Common.Logging.Logger.LogMessage(System.String,DalsaTix.Common.Logging.LogCategory)", Justification = "This is required for logging")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA2204:Literals should be spelled correctly", MessageId = "DashboardRefEntity", Justification = "This is required for logging")]
        public string Id
        {
            get
            {
                // Looks up only when lookup is enabled, no Id is set and a name exists. For
                // example, Name "Sales" with a null Id triggers one call, while an empty Name just
                // returns null.
                if (this.automaticallyPopulate && string.IsNullOrEmpty(this.id) && !string.IsNullOrEmpty(this.Name))
                {
                    Logger.LogMessage("DashboardRefEntity.Id - get Id via automaticallyPopulate");

                    DashboardRefEntity response = null;
                    // Opens a channel factory for this one call and disposes it afterwards. The
                    // service receives the system session Id and this whole entity.
                    using (CoreServiceChannelFactory<IDashboardService> channel = CoreServicesCommunicator.CreateCoreDashboardServiceChannelFactory())
                    {
                        response = channel.CreateChannel().GetDashboardIdentity(GlobalSettings.SystemSessionId, this);
                    }

                    // A null reply leaves Id empty, so the next read calls the service again.
                    if (response != null)
                    {
                        this.id = response.Id;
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
        public string Name { get; set; }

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

        public override string ToString()
        {
            return this.Name;
        }

        public virtual void Dispose()
        {
        }

        void Initialize()
        {

        }

        [OnDeserializing]
        void OnDeserializing(StreamingContext context)
        {
            this.Initialize();
        }

        [OnSerializing]
        void OnSerializing(StreamingContext context)
        {
            // Runs before members are read, so serializing Id cannot reach the service. The flag
            // also stays false on this instance afterwards.
            this.automaticallyPopulate = false;
        }
    }
}
