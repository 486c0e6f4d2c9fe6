/*
 * Carries form support settings on the service contract and copies them to and from the core model
 * type. ConvertToCoreModel builds a new core object from this instance, and ConvertFromCoreModel
 * writes a core object's values into this instance. Strings and theme or layout codes are copied
 * directly, and the Int16 codes are cast to and from core enumerations. Collections and nested
 * settings are converted only when they are not null. ExtensionData is never read or written by
 * either conversion, so it stays on the SDK side.
 */
namespace Agility.Sdk.Model.Forms
{
    using System;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Forms.FormSupportingData"/>, converted to and from it member by member.
    /// </summary>
    [DataContract(Name = "FormSupportingData", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class FormSupportingData : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Forms.FormSupportingData>
    {
        /// <summary>
        /// Gets or sets the base image url.
        /// </summary>
        [DataMember(Name = "BaseImageUrl", Order = 1, IsRequired = false)]
        public string BaseImageUrl { get; set; }

        /// <summary>
        /// Gets or sets the currency codes.
        /// </summary>
        [DataMember(Name = "CurrencyCodes", Order = 2, IsRequired = false)]
        public Agility.Sdk.Model.CurrencyCodes.CurrencyCodeCollection CurrencyCodes { get; set; }

        /// <summary>
        /// Gets or sets the regular expressions.
        /// </summary>
        [DataMember(Name = "RegularExpressions", Order = 3, IsRequired = false)]
        public Agility.Sdk.Model.Server.RegularExpressionCollection RegularExpressions { get; set; }

        /// <summary>
        /// Gets or sets the security tokens.
        /// </summary>
        [DataMember(Name = "SecurityTokens", Order = 4, IsRequired = false)]
        public Agility.Sdk.Model.Security.SecurityTokenCollection SecurityTokens { get; set; }

        /// <summary>
        /// Gets or sets the form layout.
        /// </summary>
        [DataMember(Name = "FormLayout", Order = 5, IsRequired = false)]
        public Int16 FormLayout { get; set; }

        /// <summary>
        /// Gets or sets the form control settings.
        /// </summary>
        [DataMember(Name = "FormControlSettings", Order = 6, IsRequired = false)]
        public Agility.Sdk.Model.Forms.FormControlSettings FormControlSettings { get; set; }

        /// <summary>
        /// Gets or sets the default desktop theme.
        /// </summary>
        [DataMember(Name = "DefaultDesktopTheme", Order = 7, IsRequired = false)]
        public Int16 DefaultDesktopTheme { get; set; }

        /// <summary>
        /// Gets or sets the default touch theme.
        /// </summary>
        [DataMember(Name = "DefaultTouchTheme", Order = 8, IsRequired = false)]
        public Int16 DefaultTouchTheme { get; set; }

        /// <summary>
        /// Gets or sets the global variables.
        /// </summary>
        [DataMember(Name = "GlobalVariables", Order = 9, IsRequired = false)]
        public Agility.Sdk.Model.Variables.SessionVariableCollection GlobalVariables { get; set; }

        /// <summary>
        /// Keeps members from a newer contract across a round trip.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts this object to the core model.
        /// </summary>
        public DalsaTix.Core.Model.Forms.FormSupportingData ConvertToCoreModel()
        {
            // A fresh core object is built on each call, so converting twice gives two independent
            // results.
            var coreModelObject = new DalsaTix.Core.Model.Forms.FormSupportingData();
            coreModelObject.BaseImageUrl = this.BaseImageUrl;
            // When an SDK collection is null, nothing is assigned and the core member keeps
            // whatever the new core object starts with.
            if (this.CurrencyCodes != null)
            {
                // The empty core collection must exist before the next call, because
                // ConvertCollectionToCoreModel fills the collection it is given rather than
                // returning one.
                coreModelObject.CurrencyCodes = new DalsaTix.Core.Model.CurrencyCodes.CurrencyCodeCollection();
                this.CurrencyCodes.ConvertCollectionToCoreModel(coreModelObject.CurrencyCodes);
            }
            if (this.RegularExpressions != null)
            {
                coreModelObject.RegularExpressions = new DalsaTix.Core.Model.Server.RegularExpressionCollection();
                this.RegularExpressions.ConvertCollectionToCoreModel(coreModelObject.RegularExpressions);
            }
            if (this.SecurityTokens != null)
            {
                coreModelObject.SecurityTokens = new DalsaTix.Core.Model.Security.SecurityTokenCollection();
                this.SecurityTokens.ConvertCollectionToCoreModel(coreModelObject.SecurityTokens);
            }
            // The explicit enum cast does not check that the value names a defined member. For
            // example, 99 passes through as (FormLayout)99.
            coreModelObject.FormLayout = (DalsaTix.Core.Model.Enumerations.FormLayout)this.FormLayout;
            if (this.FormControlSettings != null)
            {
                // Nested settings convert themselves and return their own new core object, unlike
                // the collections, which fill a target that is passed in.
                coreModelObject.FormControlSettings = this.FormControlSettings.ConvertToCoreModel();
            }
            // Desktop and touch themes use separate core enumerations, so each Int16 is cast to
            // its own type.
            coreModelObject.DefaultDesktopTheme = (DalsaTix.Core.Model.Enumerations.DesktopTheme)this.DefaultDesktopTheme;
            coreModelObject.DefaultTouchTheme = (DalsaTix.Core.Model.Enumerations.TouchTheme)this.DefaultTouchTheme;
            if (this.GlobalVariables != null)
            {
                coreModelObject.GlobalVariables = new DalsaTix.Core.Model.Variables.SessionVariableCollection();
                this.GlobalVariables.ConvertCollectionToCoreModel(coreModelObject.GlobalVariables);
            }
            // The returned object holds converted copies of the collections and nested settings,
            // but the same string reference for BaseImageUrl.
            return coreModelObject;
        }

        /// <summary>
        /// Fills this object from the core model.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Forms.FormSupportingData coreModelObject)
        {
            // The argument is checked before any member of this instance is written.
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            this.BaseImageUrl = coreModelObject.BaseImageUrl;
            // A null core member leaves the matching SDK member untouched, so an instance reused
            // for a second conversion can keep a collection from the first.
            if (coreModelObject.CurrencyCodes != null)
            {
                // Each non-null collection is replaced with a new SDK collection before it is
                // filled, so earlier items are not merged with the new ones.
                this.CurrencyCodes = new Agility.Sdk.Model.CurrencyCodes.CurrencyCodeCollection();
                this.CurrencyCodes.ConvertFromCoreModel(coreModelObject.CurrencyCodes);
            }
            if (coreModelObject.RegularExpressions != null)
            {
                this.RegularExpressions = new Agility.Sdk.Model.Server.RegularExpressionCollection();
                this.RegularExpressions.ConvertFromCoreModel(coreModelObject.RegularExpressions);
            }
            if (coreModelObject.SecurityTokens != null)
            {
                this.SecurityTokens = new Agility.Sdk.Model.Security.SecurityTokenCollection();
                this.SecurityTokens.ConvertFromCoreModel(coreModelObject.SecurityTokens);
            }
            // Casting back to Int16 keeps the numeric value, so a round trip keeps layout 2 as 2.
            this.FormLayout = (Int16)coreModelObject.FormLayout;
            if (coreModelObject.FormControlSettings != null)
            {
                // Here the nested object is created and then filled in place, because
                // ConvertFromCoreModel returns nothing.
                this.FormControlSettings = new Agility.Sdk.Model.Forms.FormControlSettings();
                this.FormControlSettings.ConvertFromCoreModel(coreModelObject.FormControlSettings);
            }
            // The theme enumerations are narrowed back to Int16 to match the contract members,
            // which are serialized as numbers.
            this.DefaultDesktopTheme = (Int16)coreModelObject.DefaultDesktopTheme;
            this.DefaultTouchTheme = (Int16)coreModelObject.DefaultTouchTheme;
            // Global variables follow the same null-skip and replace pattern as the other
            // collections.
            if (coreModelObject.GlobalVariables != null)
            {
                this.GlobalVariables = new Agility.Sdk.Model.Variables.SessionVariableCollection();
                this.GlobalVariables.ConvertFromCoreModel(coreModelObject.GlobalVariables);
            }
        }
    }
}
