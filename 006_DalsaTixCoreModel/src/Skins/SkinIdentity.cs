/*
 * Identifies a skin by id, name and version, and can fill in a missing id from the process
 * service. The Id getter starts that lookup when automaticallyPopulate is on, the id is null or
 * empty, and a name is set. Initialize turns automaticallyPopulate on for new and deserialized
 * instances. OnSerializing turns it off, so the serializer's read of Id does not call the service.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using DalsaTix.Common.Logging;

namespace DalsaTix.Core.Model.Skins
{
    [DataContract]
    public class SkinIdentity
    {
        private String id;
        private String name;
        private Double version;
        /// <summary>
        /// True after construction or deserialization, and false once this instance has been
        /// serialized.
        /// </summary>
        private bool automaticallyPopulate;

        public SkinIdentity()
        {
            Initialize();
        }
        
        public SkinIdentity(String skinId, Double skinVersion)
        {
            // Name stays empty here, so the Id getter looks nothing up until a name is also set
            // while the id is still empty.
            Initialize();
            id = skinId;
            version = skinVersion;
        }

        [DataMember]
        [SuppressMessage("Microsoft.Naming", "CA2204:Literals should be spelled correctly", MessageId = "automaticallyPopulate", Justification = "This is required for logging")]
        [SuppressMessage("Microsoft.Globalization", "CA1303:Do not pass literals as localized parameters", MessageId = "DalsaTix.Common.Logging.Logger.LogMessage(System.String,DalsaTix.Common.Logging.LogCategory)", Justification = "This is required for logging")]
        [SuppressMessage("Microsoft.Naming", "CA2204:Literals should be spelled correctly", MessageId = "SkinIdentity", Justification = "This is required for logging")]
        public String Id
        {
            get
            {
                if (this.automaticallyPopulate && String.IsNullOrEmpty(this.id) && !String.IsNullOrEmpty(this.name))
                {
                    // We will get the id automatically here
                    Logger.LogMessage("SkinIdentity.Id - get Id via automaticallyPopulate", LogCategory.Information);
                    // The factory is disposed at the end of the using block. The service receives
                    // this instance itself, together with the system session id.
                    using (Factories.CoreServiceChannelFactory<Interfaces.Services.IProcessService> coreServicesChannelFactory = Core.Model.CoreServicesCommunicator.CreateCoreProcessServiceChannelFactory())
                    {
                        SkinIdentity returnedSkinIdentity = coreServicesChannelFactory.CreateChannel().GetSkinIdentity(GlobalSettings.SystemSessionId, this);
                        // A null answer leaves the id empty, so the next read of Id calls the
                        // service again. An answer whose Id is empty has the same effect.
                        if (returnedSkinIdentity != null)
                        {
                            this.Id = returnedSkinIdentity.Id;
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

        public Boolean AutomaticallyPopulate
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
        public String Name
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

        [DataMember]
        public Double Version
        {
            get
            {
                return version;

            }
            set
            {
                version = value;
            }
        }

        public override String ToString()
        {
            return name;
        }

        private void Initialize()
        {
            this.id = String.Empty;
            this.name = String.Empty;
            this.version = 0;
            this.automaticallyPopulate = true;
        }

        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            Initialize();
        }

        /// <summary>
        /// The serializer reads Id because it is a DataMember, and clearing the flag first keeps
        /// that read from calling the service. The flag stays off afterwards, so this instance no
        /// longer fills in its id on later reads.
        /// </summary>
        [OnSerializing]
        private void OnSerializing(StreamingContext context)
        {
            this.automaticallyPopulate = false;
        }
    }
}
