/*
 * Identity of an item that can carry tags: a name, an item type and an Id that is looked up
 * lazily. When Id is read while empty and Name is set, the getter calls the remote service that
 * matches ItemType. It passes the name and the system session, then caches any non-empty Id it
 * gets back. The setter bypasses the lookup. ItemType must be set before the first read of Id,
 * because the switch reads it at that moment.
 */
#region namespaces

using System.Diagnostics.CodeAnalysis;
using DalsaTix.Common.Logging;
using DalsaTix.Core.Model.Capture;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Forms;
using DalsaTix.Core.Model.Interfaces.Services;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Skins;
using System.Runtime.Serialization;

#endregion

namespace DalsaTix.Core.Model.Tags
{
    [DataContract]
    public class TagItemIdentity
    {
        /// <summary>
        /// Cached Id. It stays null or empty until it is set directly or filled by a successful
        /// lookup in the Id getter.
        /// </summary>
        private string id;
        private string name;
        private TagItemType itemType;
        /// <summary>
        /// Gates the lazy lookup in the Id getter; it starts as true.
        /// </summary>
        private bool automaticallyPopulate = true;

        /// <summary>
        /// DataContractSerializer creates the object without running field initializers, so this
        /// hook restores automaticallyPopulate to true before members are read. Without it the flag
        /// would be false after deserialization, and lookups would never run.
        /// </summary>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            automaticallyPopulate = true;
        }

        /// <summary>
        /// Name is the lookup key the Id getter sends to the services. Changing it after Id is
        /// cached does not refresh Id.
        /// </summary>
        [DataMember]
        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        /// <summary>
        /// Reading Id may make a remote call. This includes when DataContractSerializer reads the
        /// property while serializing an item that has a Name but no Id.
        /// </summary>
        [DataMember]
        [SuppressMessage("Microsoft.Naming", "CA2204:Literals should be spelled correctly", MessageId = "automaticallyPopulate", Justification = "This is required for logging")]
        [SuppressMessage("Microsoft.Globalization", "CA1303:Do not pass literals as localized parameters", MessageId = "DalsaTix.Common.Logging.Logger.LogMessage(System.String,DalsaTix.Common.Logging.LogCategory)", Justification = "This is required for logging")]
        public string Id
        {
            get
            {
                // All three conditions are needed: a stored Id takes precedence, and without a
                // Name there is nothing to look up. If a lookup returns an empty Id, id stays
                // empty and the next read repeats the call.
                if (automaticallyPopulate && string.IsNullOrEmpty(id) && !string.IsNullOrEmpty(Name))
                {
                    Logger.LogMessage("Id - get tag item Id via automatically populate");
                    // The item type in effect at this read picks the service. A type with no case
                    // below leaves id unchanged, and the getter returns it as stored.
                    TagItemType type = itemType;
                    switch (type)
                    {
                        case TagItemType.Form:
                            // Each branch opens its channel factory in a using block, so the
                            // factory is disposed when the branch ends, whether or not the call
                            // succeeds.
                            using (var formServiceChannelFactory = CoreServicesCommunicator.CreateCoreFormServiceChannelFactory())
                            {
                                IFormService formService = formServiceChannelFactory.CreateChannel();
                                FormIdentity formIdentity = new FormIdentity();
                                formIdentity.Name = Name;
                                // The reply replaces the local request object, and only its Id is
                                // used.
                                formIdentity = formService.GetFormIdentity(GlobalSettings.SystemSessionId, formIdentity);
                                // An empty reply Id is not cached, so id keeps its previous empty
                                // value.
                                if (!string.IsNullOrEmpty(formIdentity.Id))
                                {
                                    id = formIdentity.Id;
                                }
                            }

                            break;
                        // Form templates use the same form service, but through its template
                        // lookup.
                        case TagItemType.FormTemplate:
                            using (var formServiceChannelFactory = CoreServicesCommunicator.CreateCoreFormServiceChannelFactory())
                            {
                                IFormService formService = formServiceChannelFactory.CreateChannel();
                                FormTemplateIdentity formTemplateIdentity = new FormTemplateIdentity();
                                formTemplateIdentity.Name = Name;
                                formTemplateIdentity = formService.GetFormTemplateIdentity(
                                    GlobalSettings.SystemSessionId, formTemplateIdentity);
                                if (!string.IsNullOrEmpty(formTemplateIdentity.Id))
                                {
                                    id = formTemplateIdentity.Id;
                                }
                            }

                            break;
                        // Processes and business rules share the process service's lookup by name.
                        case TagItemType.Process:
                        case TagItemType.BusinessRule:
                            using (
                                var processServiceChannelFactory =
                                    CoreServicesCommunicator
                                        .CreateCoreProcessServiceChannelFactory())
                            {
                                IProcessService processService = processServiceChannelFactory.CreateChannel();
                                ProcessIdentity processIdentity = new ProcessIdentity();
                                processIdentity.Name = Name;
                                processIdentity = processService.GetProcessIdentity(GlobalSettings.SystemSessionId,
                                    processIdentity);
                                if (!string.IsNullOrEmpty(processIdentity.Id))
                                {
                                    id = processIdentity.Id;
                                }
                            }

                            break;
                        // Skins are also resolved through the process service, using its skin
                        // lookup.
                        case TagItemType.Skin:
                            using (
                                var processServiceChannelFactory =
                                    CoreServicesCommunicator
                                        .CreateCoreProcessServiceChannelFactory())
                            {
                                IProcessService processService = processServiceChannelFactory.CreateChannel();
                                SkinIdentity skinIdentity = new SkinIdentity();
                                skinIdentity.Name = Name;
                                skinIdentity = processService.GetSkinIdentity(GlobalSettings.SystemSessionId,
                                    skinIdentity);
                                if (!string.IsNullOrEmpty(skinIdentity.Id))
                                {
                                    id = skinIdentity.Id;
                                }
                            }

                            break;
                        // Folders are resolved as folder type identities through the capture
                        // configuration service.
                        case TagItemType.Folder:
                            using (
                                var captureConfigurationServiceChannelFactory =
                                    CoreServicesCommunicator
                                        .CreateCoreCaptureConfigurationServiceChannelFactory())
                            {
                                ICaptureConfigurationService captureConfigurationService =
                                    captureConfigurationServiceChannelFactory.CreateChannel();
                                FolderTypeIdentity folderTypeIdentity = new FolderTypeIdentity();
                                folderTypeIdentity.Name = Name;
                                folderTypeIdentity =
                                    captureConfigurationService.GetFolderTypeIdentity(GlobalSettings.SystemSessionId,
                                        folderTypeIdentity);
                                if (!string.IsNullOrEmpty(folderTypeIdentity.Id))
                                {
                                    id = folderTypeIdentity.Id;
                                }
                            }

                            break;
                        // Classification groups are resolved by name through the capture
                        // configuration service.
                        case TagItemType.ClassificationGroup:
                            using (
                                var captureConfigurationServiceChannelFactory =
                                    CoreServicesCommunicator
                                        .CreateCoreCaptureConfigurationServiceChannelFactory())
                            {
                                ICaptureConfigurationService captureConfigurationService =
                                    captureConfigurationServiceChannelFactory.CreateChannel();
                                ClassificationGroupIdentity classificationGroupIdentity =
                                    new ClassificationGroupIdentity();
                                classificationGroupIdentity.Name = Name;
                                classificationGroupIdentity =
                                    captureConfigurationService.GetClassificationGroupIdentity(
                                        GlobalSettings.SystemSessionId, classificationGroupIdentity);
                                if (!string.IsNullOrEmpty(classificationGroupIdentity.Id))
                                {
                                    id = classificationGroupIdentity.Id;
                                }
                            }

                            break;
                        // Extraction groups send the name inside a DocumentTypeIdentity and take
                        // the Id from the returned DocumentGroupIdentity. The cached Id is
                        // therefore that of the document group.
                        case TagItemType.ExtractionGroup:
                            using (
                                var captureConfigurationServiceChannelFactory =
                                    CoreServicesCommunicator
                                        .CreateCoreCaptureConfigurationServiceChannelFactory())
                            {
                                ICaptureConfigurationService captureConfigurationService =
                                    captureConfigurationServiceChannelFactory.CreateChannel();
                                DocumentTypeIdentity documentTypeIdentity = new DocumentTypeIdentity();
                                documentTypeIdentity.Name = Name;
                                DocumentGroupIdentity documentGroupIdentity =
                                    captureConfigurationService.GetDocumentGroupIdentity(
                                        GlobalSettings.SystemSessionId, documentTypeIdentity);
                                if (!string.IsNullOrEmpty(documentGroupIdentity.Id))
                                {
                                    id = documentGroupIdentity.Id;
                                }
                            }

                            break;
                    }
                }

                // Example: with Name "Invoice", ItemType Form and no Id, the first read calls
                // GetFormIdentity and caches its Id. Later reads return the cached value without a
                // call.
                return id;
            }
            // Setting a non-empty Id stops later lookups. Setting null or empty re-enables them,
            // provided Name is set.
            set { id = value; }
        }

        /// <summary>
        /// Setting ItemType after Id is cached does not change the cached Id.
        /// </summary>
        [DataMember]
        [SuppressMessage("Microsoft.Naming", "CA1721:PropertyNamesShouldNotMatchGetMethods", Justification = "required")]
        public TagItemType ItemType
        {
            get { return itemType; }
            set { itemType = value; }
        }
    }
}
