/*
 * Identifies a form template by Id, Name and Version. Reading Id can resolve it lazily: when
 * automatic population is on, the Id is empty and a Name is set, the getter asks the core form
 * service for the identity and caches the returned Id. Serializing first switches automatic
 * population off, so reading Id while serializing makes no service call and the value sent is
 * false. Deserializing resets the flag to true and the Id to empty before members are read, and
 * then incoming values overwrite both.
 */
namespace DalsaTix.Core.Model.Forms
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.Runtime.Serialization;
    using DalsaTix.Common.Logging;
    using Factories;
    using Interfaces.Services;

    [DataContract]
    public class FormTemplateIdentity
    {
        private string id;
        /// <summary>
        /// The field initializer makes this true, so the string constructor also enables the lazy
        /// lookup even though it skips Initialize.
        /// </summary>
        private bool automaticallyPopulate = true;

        public FormTemplateIdentity()
        {
            this.Initialize();
        }

        /// <summary>
        /// Skips Initialize: id takes the given value, which may be null, and automaticallyPopulate
        /// keeps its field default of true.
        /// </summary>
        public FormTemplateIdentity(string id)
        {
            this.Id = id;
        }

        [SuppressMessage("Microsoft.Naming", "CA2204:Literals should be spelled correctly", MessageId = "FormTemplateIdentity", Justification = "ok")]
        [SuppressMessage("Microsoft.Naming", "CA2204:Literals should be spelled correctly", MessageId = "automaticallyPopulate", Justification = "ok")]
        [SuppressMessage("Microsoft.Globalization", "CA1303:Do not pass literals as localized parameters", MessageId = "DalsaTix.Common.Logging.Logger.LogMessage(System.String,DalsaTix.Common.Logging.LogCategory)", Justification = "ok")]
        [DataMember]
        public string Id
        {
            get
            {
                // A lookup happens only when all three conditions hold, so once an Id is cached,
                // later reads skip the service. If the service returns a null Id, nothing is
                // cached and each later read calls the service again.
                if (this.automaticallyPopulate && string.IsNullOrEmpty(id) && !string.IsNullOrEmpty(this.Name))
                {
                    Logger.LogMessage("FormTemplateIdentity.Id - get Id via automaticallyPopulate");

                    using (CoreServiceChannelFactory<IFormService> coreFormServiceChannelFactory = CoreServicesCommunicator.CreateCoreFormServiceChannelFactory())
                    {
                        // Passes this instance, so the service receives this Name and Version to
                        // resolve against, using the system session.
                        FormTemplateIdentity formIdentity = coreFormServiceChannelFactory.CreateChannel().GetFormTemplateIdentity(GlobalSettings.SystemSessionId, this);

                        if (formIdentity.Id is not null)
                        {
                            id = formIdentity.Id;
                        }
                    }
                }
                return id;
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
        public string Name { get; set; }

        [DataMember]
        public double Version { get; set; }

        public override string ToString()
        {
            // Formats the raw id field rather than the Id property, so ToString never triggers a
            // service lookup.
            return string.Format(CultureInfo.InvariantCulture, "Id:{0}, Name:{1}, Version:{2}, AutomaticallyPopulate:{3}", id, Name, Version, AutomaticallyPopulate);
        }

        [OnSerializing]
        private void OnSerializing(StreamingContext context)
        {
            // This change is permanent for the instance: after it has been serialized once, later
            // Id reads on it no longer auto-populate.
            this.automaticallyPopulate = false;
        }

        private void Initialize()
        {
            this.automaticallyPopulate = true;
            this.id = String.Empty;
        }

        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            this.Initialize();
        }
    }
}
