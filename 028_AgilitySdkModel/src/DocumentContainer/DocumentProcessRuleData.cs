namespace Agility.Sdk.Model.DocumentContainer
{
    using Interfaces.CoreModelConversion;
    using Agility.Common.Validation;
    using System.ComponentModel;
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.Serialization;

    /// <summary>
    /// A class representing a DocumentProcessRuleData.
    /// </summary>
    [DataContract(Name = "DocumentProcessRuleData", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class DocumentProcessRuleData : IExtensibleDataObject, INotifyPropertyChanged,
        ICoreModelConvertible<DalsaTix.Core.Model.DocumentContainer.DocumentProcessRuleData>
    {
        private DocumentProcessBasicRule documentProcessBasicRule;
        private DocumentProcessBusinessRule documentProcessBusinessRule;

        #region Constructor

        /// <summary>
        /// Both rule members start null. A rule data object may carry either, both or neither, and
        /// nothing here enforces a choice.
        /// </summary>
        public DocumentProcessRuleData()
        {

        }

        #endregion

        /// <summary>
        /// A named event used to notify consumers that a data property value
        /// has been changed.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// The DocumentProcessRuleData of type <see cref="DocumentProcessBasicRule"/>.
        /// </summary>
        [DataMember]
        public DocumentProcessBasicRule DocumentProcessBasicRule
        {
            get { return this.documentProcessBasicRule; }
            set
            {
                this.documentProcessBasicRule = value;
                this.OnPropertyChanged("DocumentProcessBasicRule");
            }
        }

        /// <summary>
        /// The DocumentProcessRuleData of type <see cref="DocumentProcessBusinessRule"/>.
        /// </summary>
        [DataMember]
        public DocumentProcessBusinessRule DocumentProcessBusinessRule
        {
            get { return this.documentProcessBusinessRule; }
            set
            {
                this.documentProcessBusinessRule = value;
                this.OnPropertyChanged("DocumentProcessBusinessRule");
            }
        }

        /// <summary>
		/// Extension data object used for managing serialized data not defined in the schema.
		/// </summary>
		public ExtensionDataObject ExtensionData
		{
			get;
			set;
		}

        /// <summary>
        /// Converts the object to its Core Model equivalent.
        /// </summary>
        /// <returns>Core Model equivalent of type DalsaTix.Core.Model.DocumentContainer.DocumentProcessRuleData</returns>
        public DalsaTix.Core.Model.DocumentContainer.DocumentProcessRuleData ConvertToCoreModel()
        {
            // Always returns a new core object, even when both members are null, so the caller
            // never gets null back.
            var coreModelObject = new DalsaTix.Core.Model.DocumentContainer.DocumentProcessRuleData();
            if (this.DocumentProcessBasicRule != null)
                coreModelObject.DocumentProcessBasicRule = this.DocumentProcessBasicRule.ConvertToCoreModel();
            if (this.DocumentProcessBusinessRule != null)
                coreModelObject.DocumentProcessBusinessRule = this.DocumentProcessBusinessRule.ConvertToCoreModel();

            return coreModelObject;
        }

        /// <summary>
        /// Converts from its Core Model equivalent to the SDK model equivalent (current object).
        /// </summary>
        /// <param name="coreModelObject">The DalsaTix.Core.Model.DocumentContainer.DocumentProcessRuleData core model object to convert from.</param>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.DocumentContainer.DocumentProcessRuleData coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            // A null core member leaves the existing value here in place instead of clearing it.
            if (coreModelObject.DocumentProcessBasicRule != null)
            {
                // The new instance is assigned, and its change notification raised, before it is
                // filled from the core object, so a handler sees it empty.
                this.DocumentProcessBasicRule = new DocumentProcessBasicRule();
                this.DocumentProcessBasicRule.ConvertFromCoreModel(coreModelObject.DocumentProcessBasicRule);
            }
            if (coreModelObject.DocumentProcessBusinessRule != null)
            {
                this.DocumentProcessBusinessRule = new DocumentProcessBusinessRule();
                this.DocumentProcessBusinessRule.ConvertFromCoreModel(coreModelObject.DocumentProcessBusinessRule);
            }
        }

        [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", Justification = "Will add properties later")]
        private void OnPropertyChanged(string propertyName)
        {
            // Copying the handler to a local keeps the null check and the call on the same
            // delegate if a subscriber detaches on another thread.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                var eventArgs = new PropertyChangedEventArgs(propertyName);
                handler(this, eventArgs);
            }
        }
    }
}
