/*
 * Carries a persona's id and name as a data contract, and can fill in a missing id on demand. When
 * the id is read while empty, a name is set and automatic population is on, the Id getter asks the
 * core persona service for a matching persona and keeps its id. The serialization hooks reset the
 * defaults before deserializing and turn population off before serializing.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Runtime.Serialization;

using DalsaTix.Common.Logging;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Interfaces.Services;

namespace DalsaTix.Core.Model.Personas
{
    [DataContract]
    public class PersonaIdentity
    {
        #region Constructor
        public PersonaIdentity()
        {
            Initialize();
        }
        #endregion Constructor

        #region Properties
        private bool automaticallyPopulate = true;
        private string id = string.Empty;
        [DataMember]
        [SuppressMessage("Microsoft.Naming", "CA2204:Literals should be spelled correctly", 
         MessageId = "automaticallyPopulate", 
         Justification = "This is required for logging")]
        [SuppressMessage("Microsoft.Globalization", 
                 "CA1303:Do not pass literals as localized parameters", 
                 MessageId = "DalsaTix.Common.Logging.Logger.LogMessage(System.String,DalsaTix.Common.Logging.LogCategory)", 
                 Justification = "This is required for logging")]
        [SuppressMessage("Microsoft.Naming", "CA2204:Literals should be spelled correctly", 
         MessageId = "AssetIdentity", 
         Justification = "This is required for logging")]
        public string Id
        {
            get
            {
                if (automaticallyPopulate &&
                    string.IsNullOrEmpty(id) &&
                    !string.IsNullOrEmpty(Name) )
                {
                    // The lookup runs only on a read, and only while id is still empty, so a
                    // successful lookup is not repeated.
                    Logger.LogMessage("AssetIdentity.Id - get Id via automaticallyPopulate");
                    // Each lookup creates its own channel factory, and the using block disposes it
                    // once the call returns.
                    using (var channelFactory = CoreServicesCommunicator.CreateCorePersonaServiceChannelFactory())
                    {
                        // The service gets this whole instance, name included, and the system
                        // session id. The field persona.id is read directly rather than through
                        // Id, so the returned object does not start its own lookup.
                        var persona = channelFactory.CreateChannel().GetPersonaIdentity(GlobalSettings.SystemSessionId, this);
                        if (persona != null)
                        {
                            id = persona.id;
                        }
                    }
                }

                return id;
            }

            set { id = value; }
        }

        [DataMember]
        public string Name { get; set; }

        public bool AutomaticallyPopulate
        {
            get
            {
                return automaticallyPopulate;
            }
            set { automaticallyPopulate = value; }
        }
        #endregion Properties

        public override string ToString()
        {
            // Uses the id field rather than Id, so formatting never calls the service.
            return string.Format(CultureInfo.InvariantCulture, "Id:{0}, Name:{1}, AutomaticallyPopulate:{2}",
                                  id, Name, AutomaticallyPopulate);
        }

        #region Private Methods
        private void Initialize()
        {
            // Going through the setter only stores the value and does not start a lookup.
            Id = string.Empty;
            Name = string.Empty;
            AutomaticallyPopulate = true;
        }

        /// <summary>
        /// The data contract serializer does not run the constructor, so this restores the
        /// defaults. automaticallyPopulate is not a data member, so it comes back as true.
        /// </summary>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            Initialize();
        }

        [OnSerializing]
        private void OnSerializing(StreamingContext context)
        {
            // This runs before the members are read, so serializing Id does not call the service.
            // The flag stays false afterwards, so later reads on this instance skip the lookup.
            automaticallyPopulate = false;
        }
        #endregion Private Methods
    }
}
