namespace Agility.Sdk.Model.Forms.Events
{
    using System;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Forms.Events.Redirect"/>, converted to and from it member by member.
    /// </summary>
    [DataContract(Name = "Redirect", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class Redirect : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Forms.Events.Redirect>
    {
        /// <summary>
        /// Gets or sets the is modal window.
        /// </summary>
        [DataMember(Name = "IsModalWindow", Order = 1, IsRequired = false)]
        public bool IsModalWindow { get; set; }

        /// <summary>
        /// Gets or sets the page.
        /// </summary>
        [DataMember(Name = "Page", Order = 2, IsRequired = false)]
        public string Page { get; set; }

        /// <summary>
        /// Gets or sets the source.
        /// </summary>
        [DataMember(Name = "Source", Order = 3, IsRequired = false)]
        public string Source { get; set; }

        /// <summary>
        /// Gets or sets the dynamic url source.
        /// </summary>
        [DataMember(Name = "DynamicUrlSource", Order = 4, IsRequired = false)]
        public Int16 DynamicUrlSource { get; set; }

        /// <summary>
        /// Gets or sets the target.
        /// </summary>
        [DataMember(Name = "Target", Order = 5, IsRequired = false)]
        public string Target { get; set; }

        /// <summary>
        /// Gets or sets the redirect target.
        /// </summary>
        [DataMember(Name = "RedirectTarget", Order = 6, IsRequired = false)]
        public Int16 RedirectTarget { get; set; }

        /// <summary>
        /// Gets or sets the redirect type.
        /// </summary>
        [DataMember(Name = "RedirectType", Order = 7, IsRequired = false)]
        public string RedirectType { get; set; }

        /// <summary>
        /// Gets or sets the redirect form type.
        /// </summary>
        [DataMember(Name = "RedirectFormType", Order = 8, IsRequired = false)]
        public Int16 RedirectFormType { get; set; }

        /// <summary>
        /// Gets or sets the popup width.
        /// </summary>
        [DataMember(Name = "PopupWidth", Order = 9, IsRequired = false)]
        public double PopupWidth { get; set; }

        /// <summary>
        /// Gets or sets the popup height.
        /// </summary>
        [DataMember(Name = "PopupHeight", Order = 10, IsRequired = false)]
        public double PopupHeight { get; set; }

        /// <summary>
        /// Gets or sets the internal redirect form identity.
        /// </summary>
        [DataMember(Name = "InternalRedirectFormIdentity", Order = 11, IsRequired = false)]
        public Agility.Sdk.Model.Forms.FormIdentity InternalRedirectFormIdentity { get; set; }

        /// <summary>
        /// Gets or sets the ignore redirect confirmation.
        /// </summary>
        [DataMember(Name = "IgnoreRedirectConfirmation", Order = 12, IsRequired = false)]
        public bool IgnoreRedirectConfirmation { get; set; }

        /// <summary>
        /// Gets or sets the use breadcrumb trail.
        /// </summary>
        [DataMember(Name = "UseBreadcrumbTrail", Order = 13, IsRequired = false)]
        public bool UseBreadcrumbTrail { get; set; }

        /// <summary>
        /// Keeps members from a newer contract across a round trip.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts this object to the core model.
        /// </summary>
        public DalsaTix.Core.Model.Forms.Events.Redirect ConvertToCoreModel()
        {
            var coreModelObject = new DalsaTix.Core.Model.Forms.Events.Redirect();
            coreModelObject.IsModalWindow = this.IsModalWindow;
            coreModelObject.Page = this.Page;
            coreModelObject.Source = this.Source;
            coreModelObject.DynamicUrlSource = (DalsaTix.Core.Model.Enumerations.ParameterSource)this.DynamicUrlSource;
            coreModelObject.Target = this.Target;
            coreModelObject.RedirectTarget = (DalsaTix.Core.Model.Enumerations.RedirectEventTarget)this.RedirectTarget;
            coreModelObject.RedirectType = this.RedirectType;
            coreModelObject.RedirectFormType = (DalsaTix.Core.Model.Enumerations.RedirectEventType)this.RedirectFormType;
            coreModelObject.PopupWidth = this.PopupWidth;
            coreModelObject.PopupHeight = this.PopupHeight;
            if (this.InternalRedirectFormIdentity != null)
            {
                coreModelObject.InternalRedirectFormIdentity = this.InternalRedirectFormIdentity.ConvertToCoreModel();
            }
            coreModelObject.IgnoreRedirectConfirmation = this.IgnoreRedirectConfirmation;
            coreModelObject.UseBreadcrumbTrail = this.UseBreadcrumbTrail;
            return coreModelObject;
        }

        /// <summary>
        /// Fills this object from the core model.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Forms.Events.Redirect coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            this.IsModalWindow = coreModelObject.IsModalWindow;
            this.Page = coreModelObject.Page;
            this.Source = coreModelObject.Source;
            this.DynamicUrlSource = (Int16)coreModelObject.DynamicUrlSource;
            this.Target = coreModelObject.Target;
            this.RedirectTarget = (Int16)coreModelObject.RedirectTarget;
            this.RedirectType = coreModelObject.RedirectType;
            this.RedirectFormType = (Int16)coreModelObject.RedirectFormType;
            this.PopupWidth = coreModelObject.PopupWidth;
            this.PopupHeight = coreModelObject.PopupHeight;
            if (coreModelObject.InternalRedirectFormIdentity != null)
            {
                this.InternalRedirectFormIdentity = new Agility.Sdk.Model.Forms.FormIdentity();
                this.InternalRedirectFormIdentity.ConvertFromCoreModel(coreModelObject.InternalRedirectFormIdentity);
            }
            this.IgnoreRedirectConfirmation = coreModelObject.IgnoreRedirectConfirmation;
            this.UseBreadcrumbTrail = coreModelObject.UseBreadcrumbTrail;
        }
    }
}
