/*
 * Carries a process document for transfer: the document output as a string and the identities of
 * the processes it covers. ConvertToCoreModel writes the processes into the new core object's own
 * collection and copies the output. ConvertFromCoreModel refills the existing Processes collection
 * and copies the output back. It also exposes PropertyChanged, with a protected helper that raises
 * it.
 */
using System;
using System.ComponentModel;
using System.Runtime.Serialization;

using DalsaTix.Core.Model.Processes;
using Agility.Sdk.Model.Server;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using Agility.Common.Validation;

namespace Agility.Sdk.Model.Processes
{
    [DataContract(Name = "ProcessDocument", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class ProcessDocument : IExtensibleDataObject, INotifyPropertyChanged, ICoreModelConvertible<DalsaTix.Core.Model.Processes.ProcessDocument>
    {
        #region Public Events

        /// <summary>
        /// The empty handler is set only by the field initializer, which the serializer skips, so
        /// the event can still be null on a deserialized object.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged = delegate { };

        #endregion

        #region Public properties

        [DataMember(Name = "DocumentOutput", Order = 1, IsRequired = false)]
        public string DocumentOutput { get; set; }

        [DataMember(Name = "Processes", Order = 2, IsRequired = false)]
        public ProcessIdentityCollection Processes { get; set; }
        #endregion

        #region IExtensibleDataObject Members

        public ExtensionDataObject ExtensionData { get; set; }

        #endregion

        public ProcessDocument()
        {
            Processes = new ProcessIdentityCollection();
        }



        #region INotifyPropertyChanged Members

        protected void OnPropertyChanged(string propertyName)
        {
            // Copying to a local keeps the null check and the call on the same delegate if a
            // handler is removed in between.
            var temp = this.PropertyChanged;
            if (temp != null)
            {
                temp.Invoke(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        #endregion

        #region ICoreModelConvertible<ProcessDocument> Members

        public DalsaTix.Core.Model.Processes.ProcessDocument ConvertToCoreModel()
        {
            DalsaTix.Core.Model.Processes.ProcessDocument pd = new DalsaTix.Core.Model.Processes.ProcessDocument();
            // Fills the collection the new core object already holds, so Processes must be
            // non-null here.
            Processes.ConvertCollectionToCoreModel(pd.Processes);
            pd.DocumentOutput = DocumentOutput;
            return pd;
        }

        /// <summary>
        /// Converts the core model to the client implementation.
        /// </summary>
        /// <param name="coreModelObject">The Core Model instance to convert from.</param>
        /// <exception cref="System.ArgumentNullException">
        /// <paramref name="coreModelObject" /> cannot be a null reference (Nothing in Visual Basic)
        /// </exception>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Processes.ProcessDocument coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            this.Processes.ConvertFromCoreModel(coreModelObject.Processes);
            this.DocumentOutput = coreModelObject.DocumentOutput;
        }

        #endregion
    }
}
