/*
 * Identifies a checklist item by id and name, and can fill a missing id by asking the checklist
 * service for the identity that matches this one. The lookup runs inside the Id getter.
 * Serialization callbacks therefore switch it off while the data contract serializer reads Id,
 * then restore the earlier setting afterwards. Deserialization turns it back on.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Runtime.Serialization;

using DalsaTix.Common.Logging;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Interfaces.Services;

namespace DalsaTix.Core.Model.Checklists
{
    [DataContract]
    public class ChecklistItemIdentity
    {
        private string id;
        private string name;

        /// <summary>
        /// Controls the lazy service lookup in the Id getter; it is not a data member, so it is
        /// never serialized.
        /// </summary>
        private bool automaticallyPopulate = true;

        /// <summary>
        /// Remembers the lookup setting between OnSerializing and OnSerialized so it can be put
        /// back exactly.
        /// </summary>
        private bool populateBeforeSerializing;

        [DataMember]
        [SuppressMessage("Microsoft.Naming", "CA2204:Literals should be spelled correctly", MessageId = "automaticallyPopulate", Justification = "This is required for logging")]
        [SuppressMessage("Microsoft.Globalization", "CA1303:Do not pass literals as localized parameters", MessageId = "DalsaTix.Common.Logging.Logger.LogMessage(System.String,DalsaTix.Common.Logging.LogCategory)", Justification = "This is required for logging")]        
        [SuppressMessage("Microsoft.Naming", "CA2204:Literals should be spelled correctly", MessageId = "CheckListItemIdentity", Justification = "This is required for logging")]
        public string Id
        {
            get
            {
                // The service is asked only when lookup is on, no id is stored and a name is
                // available. Only the returned Id is cached, not the name. If the service returns
                // null or an empty id, the next read asks again.
                if (automaticallyPopulate && String.IsNullOrEmpty(id) && !String.IsNullOrEmpty(name))
                {
                    Logger.LogMessage("CheckListItemIdentity.Id - get Id via automaticallyPopulate", LogCategory.Data);

                    // A new channel factory is created and disposed on every lookup.
                    using (CoreServiceChannelFactory<IChecklistService> ChecklistChannelFactory = CoreServicesCommunicator.CreateCoreChecklistServiceChannelFactory())
                    {
                        ChecklistItemIdentity checklistItemIdentity = ChecklistChannelFactory.CreateChannel().GetChecklistItemIdentity(GlobalSettings.SystemSessionId, this);

                        if (checklistItemIdentity != null)
                        {
                            id = checklistItemIdentity.Id;
                        }
                    }
                }
                return id;
            }
            set { id = value; }
        }

        public bool AutomaticallyPopulate
        {
            get { return automaticallyPopulate; }
            set { automaticallyPopulate = value; }
        }

        [DataMember]
        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        public override string ToString()
        {
            // Formats the id field rather than the Id property, so printing never starts a service
            // lookup.
            return String.Format(CultureInfo.InvariantCulture, "Id:{0}, Name:{1}, AutomaticallyPopulate:{2}", id, Name, AutomaticallyPopulate);
        }

        private void Initialize()
        {
            automaticallyPopulate = true;
        }

        /// <summary>
        /// Turns automatic lookup off before serializing, so writing the Id data member does not
        /// call the service. The previous value is restored once serializing ends.
        /// </summary>
        [OnSerializing]
        private void OnSerializing(StreamingContext context)
        {
            populateBeforeSerializing = automaticallyPopulate;
            automaticallyPopulate = false;
        }

        [OnSerialized]
        private void OnSerialized(StreamingContext context)
        {
            automaticallyPopulate = populateBeforeSerializing;
        }

        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            // The data contract serializer does not run constructors or field initializers, so
            // without this the flag would start as false on deserialized instances.
            Initialize();
        }
    }
}
