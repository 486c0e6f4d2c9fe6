namespace Agility.Sdk.Model.Variables
{
    using System;

    using System.Runtime.Serialization;
    using Agility.Sdk.Model.Forms.Controls;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;
    using Agility.Sdk.Model.Lookups;
    using DalsaTix.Core.Model.Variables;
    using Agility.Common.Validation;
    using ServerModel = DalsaTix.Core.Model.Variables;

    /// <summary>
    ///  Lets users add a string variable to the form.
    /// </summary>
    [DataContract(Namespace = "http://www.galtarix.com/agility/services/sdk", Name = "StringVariableDisplayProperties")]
    public class StringVariableDisplayProperties : IExtensibleDataObject, ICoreModelConvertible<ServerModel.StringVariableDisplayProperties>
    {
        /// <summary>
        /// <para>Initialises a new instance of the <see cref="StringVariableDisplayProperties"/> class.</para>
        /// </summary>
        public StringVariableDisplayProperties()
        {
            // Both members start non-null because ConvertFromCoreModel fills them in place and
            // never creates them itself.
            this.StaticData = new StaticDataItemCollection();
            this.LookupIdentity = new LookupIdentity();
        }

        /// <summary>
        /// The Control type of UI Element to be displayed on the form.
        /// </summary>
        [DataMember(Name = "VariableControlType", Order = 0, IsRequired = false)]
        public Int16 VariableControlType { get; set; }

        /// <summary>
        /// Gets or sets the maximum number of characters.
        /// </summary>
        [DataMember(Name = "MaxNumberOfCharacters", Order = 1, IsRequired = false)]
        public int MaxNumberOfCharacters { get; set; }

        /// <summary>
        /// Gets or sets the lookup identity
        /// </summary>
        [DataMember(Name = "LookupIdentity", Order = 2, IsRequired = false)]
        public LookupIdentity LookupIdentity { get; set; }

        /// <summary>
        /// Gets or sets a value indicating the static data
        /// </summary>
        [DataMember(Name = "StaticData", Order = 3, IsRequired = false)]
        public StaticDataItemCollection StaticData { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the data is mandatory
        /// </summary>
        [DataMember(Name = "Mandatory", Order = 4, IsRequired = false)]
        public bool Mandatory { get; set; }

        /// <summary>
        /// Gets or sets the extension data object.
        /// </summary>
        public ExtensionDataObject ExtensionData
        {
            get;
            set;
        }

        /// <summary>
        /// Converts a SDK model object to its corresponding core model object.
        /// </summary>
        /// <returns>Corresponding core model object to this SDK model object.</returns>
        public ServerModel.StringVariableDisplayProperties ConvertToCoreModel()
        {
            var returnValue = new ServerModel.StringVariableDisplayProperties();
            // The Int16 is cast straight to the core enum with no range check, so a number that
            // names no member passes through unchanged.
            returnValue.VariableControlType = (DalsaTix.Core.Model.Enumerations.VariableControlType)this.VariableControlType;
            returnValue.MaxNumberOfCharacters = this.MaxNumberOfCharacters;
            returnValue.Mandatory = this.Mandatory;

            // Static data is sent only when there is at least one item. A null or empty collection
            // leaves the core StaticData as the core constructor made it.
            if (this.StaticData != null && this.StaticData.Count > 0)
            {
                // The conversion yields a base collection, so its items are copied one by one, in
                // order, into a new StaticDataItemCollection.
                DalsaTix.Core.Model.BaseCollection<DalsaTix.Core.Model.Forms.Controls.StaticDataItem> staticData = this.StaticData.ConvertToCoreModel();
                returnValue.StaticData = new DalsaTix.Core.Model.Forms.Controls.StaticDataItemCollection();
                foreach (DalsaTix.Core.Model.Forms.Controls.StaticDataItem item in staticData)
                {
                    returnValue.StaticData.Add(item);
                }
            }

            // A null LookupIdentity is skipped, and the core lookup identity keeps its default.
            if (this.LookupIdentity != null)
            {
                returnValue.LookupIdentity = this.LookupIdentity.ConvertToCoreModel();
            }

            return returnValue;
        }

        /// <summary>
        /// Initialises the SDK model object with the contents of the core model object.
        /// </summary>
        /// <param name="coreModelObject">The core model object that the SDK model object should be initialised with.</param>
        public void ConvertFromCoreModel(ServerModel.StringVariableDisplayProperties coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            // The enum is kept as its Int16 number to match the type of the data member sent over
            // the wire.
            this.VariableControlType = (Int16)coreModelObject.VariableControlType;
            this.MaxNumberOfCharacters = coreModelObject.MaxNumberOfCharacters;
            this.Mandatory = coreModelObject.Mandatory;

            // When the core static data is null or empty, the items already held here are kept as
            // they are.
            if (coreModelObject.StaticData != null && coreModelObject.StaticData.Count > 0)
            {
                this.StaticData.ConvertFromCoreModel(coreModelObject.StaticData);
            }

            // A null core lookup identity leaves the instance made by the constructor untouched.
            if (coreModelObject.LookupIdentity != null)
            {
                this.LookupIdentity.ConvertFromCoreModel(coreModelObject.LookupIdentity);
            }
        }
    }
}
