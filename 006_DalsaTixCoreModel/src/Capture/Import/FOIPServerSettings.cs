/*
 * Plain data contract holding server-level FOIP settings as serialized DataMember properties. It
 * has no logic, so every value is stored exactly as set, and port numbers and addresses are kept
 * as unparsed strings.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using DalsaTix.Core.Model.Enumerations;

namespace DalsaTix.Core.Model.Capture.Import
{
    /// <summary>
    /// This represents the FOIPServerSettings class.
    /// Returned/consumed by the ImportConnection service.
    /// </summary>
    [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "FOIP", Justification = "ok")]
    [DataContract]
    public class FOIPServerSettings
    {
        /// <summary>
        /// Sets nothing, so reference members such as VoiceCodecCollection start as null and the
        /// enum members start at their zero value.
        /// </summary>
        public FOIPServerSettings()
        {
        }

        [DataMember]
        public String OwnFaxNumber { get; set; }

        [DataMember]
        public String LocalIP { get; set; }

        /// <summary>
        /// Held as text rather than a number, so no range or format is enforced here.
        /// </summary>
        [DataMember]
        public String PortsLowerLimit { get; set; }

        [DataMember]
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Qos", Justification = "Ok")]
        public Boolean EnableQos { get; set; }

        /// <summary>
        /// The outbound and inbound modes are separate, so each direction can use a different
        /// FoipT38Mode.
        /// </summary>
        [DataMember]
        public FoipT38Mode OutboundT38Mode { get; set; }

        [DataMember]
        public FoipT38Mode InboundT38Mode { get; set; }

        [DataMember]
        public Boolean EnableV34 { get; set; }

        [DataMember]
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Ecm", Justification = "Ok")]
        public Boolean EnableEcmReception { get; set; }

        [DataMember]
        public BearerCapability BearerCapability { get; set; }      
          
        [DataMember]
        public String LocalH323Port { get; set; }

        [DataMember]
        public RegistrationType RegistrationType { get; set; }

        [DataMember]
        public String ZoneId { get; set; }

        [DataMember]
        public String LocalSipPort { get; set; }

        [DataMember]
        public VoiceCodecCollection VoiceCodecCollection { get; set; }
    }
}
