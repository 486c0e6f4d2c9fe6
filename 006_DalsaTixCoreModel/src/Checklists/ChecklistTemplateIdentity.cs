/*
 * Identifies a checklist template by id and name, and can fill a missing id by asking the
 * checklist service for the matching identity, copying back both id and name. The lookup runs in
 * the Id getter, so serialization switches it off before Id is read. Deserialization switches it
 * back on.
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
    public class ChecklistTemplateIdentity
    {
        private string id;
        private string name;

        private bool automaticallyPopulate = true;

        [DataMember]
        [SuppressMessage("Microsoft.Naming", "CA2204:Literals should be spelled correctly", MessageId = "automaticallyPopulate", Justification = "This is required for logging")]
        [SuppressMessage("Microsoft.Globalization", "CA1303:Do not pass literals as localized parameters", MessageId = "DalsaTix.Common.Logging.Logger.LogMessage(System.String,DalsaTix.Common.Logging.LogCategory)", Justification = "This is required for logging")]
        [SuppressMessage("Microsoft.Naming", "CA2204:Literals should be spelled correctly", MessageId = "ChecklistTemplateIdentity", Justification = "This is required for logging")]
        public string Id
        {
            get
            {
                // Lookup happens only when it is enabled, no id is stored and a name is set; the
                // channel factory is disposed before the result is applied. The returned name
                // replaces the local one. A null result leaves both fields unchanged, so the next
                // read asks again.
                if (automaticallyPopulate && String.IsNullOrEmpty(id) && !String.IsNullOrEmpty(name))
                {
                    Logger.LogMessage("ChecklistTemplateIdentity.Id - get Id via automaticallyPopulate", LogCategory.Data);

                    ChecklistTemplateIdentity retVal = null;

                    using (CoreServiceChannelFactory<IChecklistService> formChannelFactory = CoreServicesCommunicator.CreateCoreChecklistServiceChannelFactory())
                    {
                        retVal = formChannelFactory.CreateChannel().GetChecklistTemplateIdentity(GlobalSettings.SystemSessionId, this);
                    }

                    if (retVal != null)
                    {
                        id = retVal.Id;
                        name = retVal.Name;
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
            // Uses the id field so that printing never starts a lookup.
            return String.Format(CultureInfo.InvariantCulture, "Id:{0}, Name:{1}, AutomaticallyPopulate:{2}", id, Name, AutomaticallyPopulate);
        }

        private void Initialize()
        {
            automaticallyPopulate = true;
        }

        [OnSerializing]
        private void OnSerializing(StreamingContext context)
        {
            // No handler turns the flag back on after serializing, so the instance keeps lookup
            // off until AutomaticallyPopulate is set again.
            automaticallyPopulate = false;
        }

        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            // The data contract serializer runs no constructors or field initializers, so this is
            // what sets the flag to true on deserialized instances.
            Initialize();
        }
    }
}
