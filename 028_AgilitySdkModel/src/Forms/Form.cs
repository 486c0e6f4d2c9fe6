namespace Agility.Sdk.Model.Forms
{
    using System;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Forms.Form"/>, converted to and from it member by member.
    /// </summary>
    [KnownType(typeof(CaptureDocumentReviewActivityForm))]
    [KnownType(typeof(CaptureDORDALIXScanCNJForm))]
    [KnownType(typeof(CaptureForm))]
    [KnownType(typeof(CaptureScanActivityForm))]
    [KnownType(typeof(CaptureScanCNJForm))]
    [KnownType(typeof(CaptureValidationActivityForm))]
    [KnownType(typeof(CaptureVerificationActivityForm))]
    [KnownType(typeof(DocumentForm))]
    [KnownType(typeof(DocumentReviewActivityMultiviewForm))]
    [KnownType(typeof(EntityForm))]
    [KnownType(typeof(FolderForm))]
    [KnownType(typeof(LogOnForm))]
    [KnownType(typeof(MFPForm))]
    [KnownType(typeof(MFPScanCNJForm))]
    [KnownType(typeof(MFPScanTakeActivityForm))]
    [KnownType(typeof(MFPTakeActivityForm))]
    [KnownType(typeof(MFPWorkQueueForm))]
    [KnownType(typeof(MultiviewForm))]
    [KnownType(typeof(ScanActivityMultiviewForm))]
    [KnownType(typeof(SimpleForm))]
    [KnownType(typeof(SimpleMFPForm))]
    [KnownType(typeof(ValidationActivityMultiviewForm))]
    [KnownType(typeof(VerificationActivityMultiviewForm))]
    [KnownType(typeof(WorkQueueForm))]
    [DataContract(Name = "Form", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class Form : IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged, ICoreModelConvertible<DalsaTix.Core.Model.Forms.Form>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="Form"/> class with an empty identity, which
        /// the form factory names.
        /// </summary>
        public Form()
        {
            this.FormIdentity = new Agility.Sdk.Model.Forms.FormIdentity();
        }

        /// <summary>
        /// Gets or sets the dBversion.
        /// </summary>
        [DataMember(Name = "DBVersion", Order = 1, IsRequired = false)]
        public string DBVersion { get; set; }

        /// <summary>
        /// Gets or sets the form type.
        /// </summary>
        [DataMember(Name = "FormType", Order = 2, IsRequired = false)]
        public int FormType { get; set; }

        /// <summary>
        /// Gets or sets the scan vrs profile identity.
        /// </summary>
        [DataMember(Name = "ScanVrsProfileIdentity", Order = 3, IsRequired = false)]
        public Agility.Sdk.Model.Capture.Scanning.ScanVrsProfileIdentity ScanVrsProfileIdentity { get; set; }

        /// <summary>
        /// Gets or sets the form identity.
        /// </summary>
        [DataMember(Name = "FormIdentity", Order = 4, IsRequired = false)]
        public Agility.Sdk.Model.Forms.FormIdentity FormIdentity { get; set; }

        /// <summary>
        /// Gets or sets the site identity.
        /// </summary>
        [DataMember(Name = "SiteIdentity", Order = 5, IsRequired = false)]
        public Agility.Sdk.Model.Forms.SiteIdentity SiteIdentity { get; set; }

        /// <summary>
        /// Gets or sets the header identity.
        /// </summary>
        [DataMember(Name = "HeaderIdentity", Order = 6, IsRequired = false)]
        public Agility.Sdk.Model.Forms.FormIdentity HeaderIdentity { get; set; }

        /// <summary>
        /// Gets or sets the horizontal navigation menu.
        /// </summary>
        [DataMember(Name = "HorizontalNavigationMenu", Order = 7, IsRequired = false)]
        public Agility.Sdk.Model.Navigation.NavigationMenuIdentity HorizontalNavigationMenu { get; set; }

        /// <summary>
        /// Gets or sets the vertical navigation menu.
        /// </summary>
        [DataMember(Name = "VerticalNavigationMenu", Order = 8, IsRequired = false)]
        public Agility.Sdk.Model.Navigation.NavigationMenuIdentity VerticalNavigationMenu { get; set; }

        /// <summary>
        /// Gets or sets the title.
        /// </summary>
        [DataMember(Name = "Title", Order = 9, IsRequired = false)]
        public string Title { get; set; }

        /// <summary>
        /// Gets or sets the width.
        /// </summary>
        [DataMember(Name = "Width", Order = 10, IsRequired = false)]
        public double Width { get; set; }

        /// <summary>
        /// Gets or sets the height.
        /// </summary>
        [DataMember(Name = "Height", Order = 11, IsRequired = false)]
        public double Height { get; set; }

        /// <summary>
        /// Gets or sets the last modified date time.
        /// </summary>
        [DataMember(Name = "LastModifiedDateTime", Order = 12, IsRequired = false)]
        public System.DateTime LastModifiedDateTime { get; set; }

        /// <summary>
        /// Gets or sets the internal modified date.
        /// </summary>
        [DataMember(Name = "InternalModifiedDate", Order = 13, IsRequired = false)]
        public System.DateTime InternalModifiedDate { get; set; }

        /// <summary>
        /// Gets or sets the last modified by user.
        /// </summary>
        [DataMember(Name = "LastModifiedByUser", Order = 14, IsRequired = false)]
        public string LastModifiedByUser { get; set; }

        /// <summary>
        /// Gets or sets the columns.
        /// </summary>
        [DataMember(Name = "Columns", Order = 15, IsRequired = false)]
        public Agility.Sdk.Model.Forms.FormColumnCollection Columns { get; set; }

        /// <summary>
        /// Gets or sets the initialization vars.
        /// </summary>
        [DataMember(Name = "InitializationVars", Order = 16, IsRequired = false)]
        public Agility.Sdk.Model.Forms.InitializationVarsCollection InitializationVars { get; set; }

        /// <summary>
        /// Gets or sets the actions.
        /// </summary>
        [DataMember(Name = "Actions", Order = 17, IsRequired = false)]
        public Agility.Sdk.Model.Forms.Events.FormActionCollection Actions { get; set; }

        /// <summary>
        /// Gets or sets the category id.
        /// </summary>
        [DataMember(Name = "CategoryId", Order = 18, IsRequired = false)]
        public string CategoryId { get; set; }

        /// <summary>
        /// Gets or sets the use header.
        /// </summary>
        [DataMember(Name = "UseHeader", Order = 19, IsRequired = false)]
        public bool? UseHeader { get; set; }

        /// <summary>
        /// Gets or sets the use horizontal navigation.
        /// </summary>
        [DataMember(Name = "UseHorizontalNavigation", Order = 20, IsRequired = false)]
        public bool? UseHorizontalNavigation { get; set; }

        /// <summary>
        /// Gets or sets the use vertical navigation.
        /// </summary>
        [DataMember(Name = "UseVerticalNavigation", Order = 21, IsRequired = false)]
        public bool? UseVerticalNavigation { get; set; }

        /// <summary>
        /// Gets or sets the string mappings collection.
        /// </summary>
        [DataMember(Name = "StringMappingsCollection", Order = 22, IsRequired = false)]
        public Agility.Sdk.Model.Entities.StringMappingCollection StringMappingsCollection { get; set; }

        /// <summary>
        /// Gets or sets the language.
        /// </summary>
        [DataMember(Name = "Language", Order = 23, IsRequired = false)]
        public string Language { get; set; }

        /// <summary>
        /// Gets or sets the display rules.
        /// </summary>
        [DataMember(Name = "DisplayRules", Order = 24, IsRequired = false)]
        public Agility.Sdk.Model.Forms.DisplayRuleCollection DisplayRules { get; set; }

        /// <summary>
        /// Gets or sets the locked by.
        /// </summary>
        [DataMember(Name = "LockedBy", Order = 25, IsRequired = false)]
        public Agility.Sdk.Model.Resources.ResourceIdentity LockedBy { get; set; }

        /// <summary>
        /// Gets or sets the file name.
        /// </summary>
        [DataMember(Name = "FileName", Order = 26, IsRequired = false)]
        public string FileName { get; set; }

        /// <summary>
        /// Gets or sets the refresh interval.
        /// </summary>
        [DataMember(Name = "RefreshInterval", Order = 27, IsRequired = false)]
        public int RefreshInterval { get; set; }

        /// <summary>
        /// Gets or sets the background color.
        /// </summary>
        [DataMember(Name = "BackgroundColor", Order = 28, IsRequired = false)]
        public string BackgroundColor { get; set; }

        /// <summary>
        /// Gets or sets the foreground color.
        /// </summary>
        [DataMember(Name = "ForegroundColor", Order = 29, IsRequired = false)]
        public string ForegroundColor { get; set; }

        /// <summary>
        /// Gets or sets the error location.
        /// </summary>
        [DataMember(Name = "ErrorLocation", Order = 30, IsRequired = false)]
        public Int16 ErrorLocation { get; set; }

        /// <summary>
        /// Gets or sets the form layout.
        /// </summary>
        [DataMember(Name = "FormLayout", Order = 31, IsRequired = false)]
        public Int16 FormLayout { get; set; }

        /// <summary>
        /// Gets or sets the percentage width.
        /// </summary>
        [DataMember(Name = "PercentageWidth", Order = 32, IsRequired = false)]
        public double PercentageWidth { get; set; }

        /// <summary>
        /// Gets or sets the status.
        /// </summary>
        [DataMember(Name = "Status", Order = 33, IsRequired = false)]
        public Int16 Status { get; set; }

        /// <summary>
        /// Gets or sets the apply security token.
        /// </summary>
        [DataMember(Name = "ApplySecurityToken", Order = 34, IsRequired = false)]
        public bool ApplySecurityToken { get; set; }

        /// <summary>
        /// Gets or sets the allow by default.
        /// </summary>
        [DataMember(Name = "AllowByDefault", Order = 35, IsRequired = false)]
        public bool AllowByDefault { get; set; }

        /// <summary>
        /// Gets or sets the resources.
        /// </summary>
        [DataMember(Name = "Resources", Order = 36, IsRequired = false)]
        public Agility.Sdk.Model.Resources.ResourceIdentityCollection Resources { get; set; }

        /// <summary>
        /// Gets or sets the form events.
        /// </summary>
        [DataMember(Name = "FormEvents", Order = 37, IsRequired = false)]
        public Agility.Sdk.Model.Forms.Events.FormEventCollection FormEvents { get; set; }

        /// <summary>
        /// Gets or sets the localised string collection.
        /// </summary>
        [DataMember(Name = "LocalisedStringCollection", Order = 38, IsRequired = false)]
        public Agility.Sdk.Model.Server.LocalisedStringCollection LocalisedStringCollection { get; set; }

        /// <summary>
        /// Gets or sets the last modified by user name.
        /// </summary>
        [DataMember(Name = "LastModifiedByUserName", Order = 39, IsRequired = false)]
        public string LastModifiedByUserName { get; set; }

        /// <summary>
        /// Gets or sets the is theme page color.
        /// </summary>
        [DataMember(Name = "IsThemePageColor", Order = 40, IsRequired = false)]
        public bool IsThemePageColor { get; set; }

        /// <summary>
        /// Gets or sets the mobile form.
        /// </summary>
        [DataMember(Name = "MobileForm", Order = 41, IsRequired = false)]
        public Agility.Sdk.Model.Forms.Form MobileForm { get; set; }

        /// <summary>
        /// Gets or sets the should trigger on load.
        /// </summary>
        [DataMember(Name = "ShouldTriggerOnLoad", Order = 42, IsRequired = false)]
        public bool ShouldTriggerOnLoad { get; set; }

        /// <summary>
        /// Gets or sets the associated label width.
        /// </summary>
        [DataMember(Name = "AssociatedLabelWidth", Order = 43, IsRequired = false)]
        public double AssociatedLabelWidth { get; set; }

        /// <summary>
        /// Gets or sets the tablet form.
        /// </summary>
        [DataMember(Name = "TabletForm", Order = 44, IsRequired = false)]
        public Agility.Sdk.Model.Forms.Form TabletForm { get; set; }

        /// <summary>
        /// Gets or sets the use viewport.
        /// </summary>
        [DataMember(Name = "UseViewport", Order = 45, IsRequired = false)]
        public bool UseViewport { get; set; }

        /// <summary>
        /// Gets or sets the form align.
        /// </summary>
        [DataMember(Name = "FormAlign", Order = 46, IsRequired = false)]
        public Int16 FormAlign { get; set; }

        /// <summary>
        /// Gets or sets the touch enabled.
        /// </summary>
        [DataMember(Name = "TouchEnabled", Order = 47, IsRequired = false)]
        public bool TouchEnabled { get; set; }

        /// <summary>
        /// Gets or sets the java script.
        /// </summary>
        [DataMember(Name = "JavaScript", Order = 48, IsRequired = false)]
        public string JavaScript { get; set; }

        /// <summary>
        /// Gets or sets the design width.
        /// </summary>
        [DataMember(Name = "DesignWidth", Order = 49, IsRequired = false)]
        public double DesignWidth { get; set; }

        /// <summary>
        /// Gets or sets the design height.
        /// </summary>
        [DataMember(Name = "DesignHeight", Order = 50, IsRequired = false)]
        public double DesignHeight { get; set; }

        /// <summary>
        /// Gets or sets the primary form.
        /// </summary>
        [DataMember(Name = "PrimaryForm", Order = 51, IsRequired = false)]
        public Int16 PrimaryForm { get; set; }

        /// <summary>
        /// Gets or sets the allow anyone.
        /// </summary>
        [DataMember(Name = "AllowAnyone", Order = 52, IsRequired = false)]
        public bool AllowAnyone { get; set; }

        /// <summary>
        /// Gets or sets the resource access tokens.
        /// </summary>
        [DataMember(Name = "ResourceAccessTokens", Order = 53, IsRequired = false)]
        public Agility.Sdk.Model.Resources.ResourceAccessCollection ResourceAccessTokens { get; set; }

        /// <summary>
        /// Gets or sets the resource permission type.
        /// </summary>
        [DataMember(Name = "ResourcePermissionType", Order = 54, IsRequired = false)]
        public Int16 ResourcePermissionType { get; set; }

        /// <summary>
        /// Gets or sets the redirect confirmation.
        /// </summary>
        [DataMember(Name = "RedirectConfirmation", Order = 55, IsRequired = false)]
        public bool RedirectConfirmation { get; set; }

        /// <summary>
        /// Gets or sets the form variants.
        /// </summary>
        [DataMember(Name = "FormVariants", Order = 56, IsRequired = false)]
        public Agility.Sdk.Model.Forms.FormVariants.FormVariantCollection FormVariants { get; set; }

        /// <summary>
        /// Gets or sets the use browser tab order.
        /// </summary>
        [DataMember(Name = "UseBrowserTabOrder", Order = 57, IsRequired = false)]
        public bool UseBrowserTabOrder { get; set; }

        /// <summary>
        /// Gets or sets the enable column splitting.
        /// </summary>
        [DataMember(Name = "EnableColumnSplitting", Order = 58, IsRequired = false)]
        public bool EnableColumnSplitting { get; set; }

        /// <summary>
        /// Gets or sets the show column splitter.
        /// </summary>
        [DataMember(Name = "ShowColumnSplitter", Order = 59, IsRequired = false)]
        public bool ShowColumnSplitter { get; set; }

        /// <summary>
        /// Gets or sets the expand last row to fit.
        /// </summary>
        [DataMember(Name = "ExpandLastRowToFit", Order = 60, IsRequired = false)]
        public bool ExpandLastRowToFit { get; set; }

        /// <summary>
        /// Gets or sets the use relative height.
        /// </summary>
        [DataMember(Name = "UseRelativeHeight", Order = 61, IsRequired = false)]
        public bool UseRelativeHeight { get; set; }

        /// <summary>
        /// Gets or sets the is test form.
        /// </summary>
        [DataMember(Name = "IsTestForm", Order = 62, IsRequired = false)]
        public bool IsTestForm { get; set; }

        /// <summary>
        /// Gets or sets the use designer session.
        /// </summary>
        [DataMember(Name = "UseDesignerSession", Order = 63, IsRequired = false)]
        public bool UseDesignerSession { get; set; }

        /// <summary>
        /// Gets or sets the is regenerate form.
        /// </summary>
        [DataMember(Name = "IsRegenerateForm", Order = 64, IsRequired = false)]
        public bool IsRegenerateForm { get; set; }

        /// <summary>
        /// Gets or sets the responsive.
        /// </summary>
        [DataMember(Name = "Responsive", Order = 65, IsRequired = false)]
        public bool Responsive { get; set; }

        /// <summary>
        /// Gets or sets the source form identity.
        /// </summary>
        [DataMember(Name = "SourceFormIdentity", Order = 66, IsRequired = false)]
        public Agility.Sdk.Model.Forms.FormIdentity SourceFormIdentity { get; set; }

        /// <summary>
        /// Gets or sets the show mandatory asterisk.
        /// </summary>
        [DataMember(Name = "ShowMandatoryAsterisk", Order = 67, IsRequired = false)]
        public bool ShowMandatoryAsterisk { get; set; }

        /// <summary>
        /// Gets or sets the form data models.
        /// </summary>
        [DataMember(Name = "FormDataModels", Order = 68, IsRequired = false)]
        public Agility.Sdk.Model.Server.DataModelCollection FormDataModels { get; set; }

        /// <summary>
        /// Gets or sets the is vertical nav menu collapsible.
        /// </summary>
        [DataMember(Name = "IsVerticalNavMenuCollapsible", Order = 69, IsRequired = false)]
        public bool IsVerticalNavMenuCollapsible { get; set; }

        /// <summary>
        /// Gets or sets the is vertical nav menu collapsed.
        /// </summary>
        [DataMember(Name = "IsVerticalNavMenuCollapsed", Order = 70, IsRequired = false)]
        public bool IsVerticalNavMenuCollapsed { get; set; }

        /// <summary>
        /// Gets or sets the validate session for actions.
        /// </summary>
        [DataMember(Name = "ValidateSessionForActions", Order = 71, IsRequired = false)]
        public bool ValidateSessionForActions { get; set; }

        /// <summary>
        /// Gets or sets the comments.
        /// </summary>
        [DataMember(Name = "Comments", Order = 72, IsRequired = false)]
        public string Comments { get; set; }

        /// <summary>
        /// Gets or sets the copilot insights.
        /// </summary>
        [DataMember(Name = "CopilotInsights", Order = 73, IsRequired = false)]
        public Agility.Sdk.Model.Forms.CopilotInsights CopilotInsights { get; set; }

        /// <summary>
        /// Gets or sets the dashboard chat control variable name.
        /// </summary>
        [DataMember(Name = "DashboardChatControlVariableName", Order = 74, IsRequired = false)]
        public string DashboardChatControlVariableName { get; set; }

        /// <summary>
        /// Gets or sets the scrolling.
        /// </summary>
        [DataMember(Name = "Scrolling", Order = 75, IsRequired = false)]
        public Int16 Scrolling { get; set; }

        /// <summary>
        /// Gets or sets the form actions using page snippet property.
        /// </summary>
        [DataMember(Name = "FormActionsUsingPageSnippetProperty", Order = 76, IsRequired = false)]
        public Agility.Sdk.Model.Forms.FormActionIdentityCollection FormActionsUsingPageSnippetProperty { get; set; }

        /// <summary>
        /// Keeps members from a newer contract across a round trip.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts this object to the core model.
        /// </summary>
        public virtual DalsaTix.Core.Model.Forms.Form ConvertToCoreModel()
        {
            return this.ConvertToCoreModel(new DalsaTix.Core.Model.Forms.Form());
        }

        /// <summary>
        /// Fills the members held here into the core form given, which a form has made of itself.
        /// </summary>
        /// <param name="coreModelObject">The core form.</param>
        /// <returns>The core form given.</returns>
        public DalsaTix.Core.Model.Forms.Form ConvertToCoreModel(DalsaTix.Core.Model.Forms.Form coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            coreModelObject.DBVersion = this.DBVersion;
            coreModelObject.FormType = (DalsaTix.Core.Model.Enumerations.FormType)this.FormType;
            if (this.ScanVrsProfileIdentity != null)
            {
                coreModelObject.ScanVrsProfileIdentity = this.ScanVrsProfileIdentity.ConvertToCoreModel();
            }
            if (this.FormIdentity != null)
            {
                coreModelObject.FormIdentity = this.FormIdentity.ConvertToCoreModel();
            }
            if (this.SiteIdentity != null)
            {
                coreModelObject.SiteIdentity = this.SiteIdentity.ConvertToCoreModel();
            }
            if (this.HeaderIdentity != null)
            {
                coreModelObject.HeaderIdentity = this.HeaderIdentity.ConvertToCoreModel();
            }
            if (this.HorizontalNavigationMenu != null)
            {
                coreModelObject.HorizontalNavigationMenu = this.HorizontalNavigationMenu.ConvertToCoreModel();
            }
            if (this.VerticalNavigationMenu != null)
            {
                coreModelObject.VerticalNavigationMenu = this.VerticalNavigationMenu.ConvertToCoreModel();
            }
            coreModelObject.Title = this.Title;
            coreModelObject.Width = this.Width;
            coreModelObject.Height = this.Height;
            coreModelObject.LastModifiedDateTime = this.LastModifiedDateTime;
            coreModelObject.InternalModifiedDate = this.InternalModifiedDate;
            coreModelObject.LastModifiedByUser = this.LastModifiedByUser;
            if (this.Columns != null)
            {
                coreModelObject.Columns = new DalsaTix.Core.Model.Forms.FormColumnCollection();
                this.Columns.ConvertCollectionToCoreModel(coreModelObject.Columns);
            }
            if (this.InitializationVars != null)
            {
                coreModelObject.InitializationVars = new DalsaTix.Core.Model.Forms.InitializationVarsCollection();
                this.InitializationVars.ConvertCollectionToCoreModel(coreModelObject.InitializationVars);
            }
            if (this.Actions != null)
            {
                coreModelObject.Actions = new DalsaTix.Core.Model.Forms.Events.FormActionCollection();
                this.Actions.ConvertCollectionToCoreModel(coreModelObject.Actions);
            }
            coreModelObject.CategoryId = this.CategoryId;
            coreModelObject.UseHeader = this.UseHeader;
            coreModelObject.UseHorizontalNavigation = this.UseHorizontalNavigation;
            coreModelObject.UseVerticalNavigation = this.UseVerticalNavigation;
            if (this.StringMappingsCollection != null)
            {
                coreModelObject.StringMappingsCollection = new DalsaTix.Core.Model.Entities.StringMappingEntityCollection();
                this.StringMappingsCollection.ConvertCollectionToCoreModel(coreModelObject.StringMappingsCollection);
            }
            coreModelObject.Language = this.Language;
            if (this.DisplayRules != null)
            {
                coreModelObject.DisplayRules = new DalsaTix.Core.Model.Forms.DisplayRuleCollection();
                this.DisplayRules.ConvertCollectionToCoreModel(coreModelObject.DisplayRules);
            }
            if (this.LockedBy != null)
            {
                coreModelObject.LockedBy = this.LockedBy.ConvertToCoreModel();
            }
            coreModelObject.FileName = this.FileName;
            coreModelObject.RefreshInterval = this.RefreshInterval;
            coreModelObject.BackgroundColor = this.BackgroundColor;
            coreModelObject.ForegroundColor = this.ForegroundColor;
            coreModelObject.ErrorLocation = (DalsaTix.Core.Model.Enumerations.ErrorLocation)this.ErrorLocation;
            coreModelObject.FormLayout = (DalsaTix.Core.Model.Enumerations.FormLayout)this.FormLayout;
            coreModelObject.PercentageWidth = this.PercentageWidth;
            coreModelObject.Status = (DalsaTix.Core.Model.Enumerations.FormStatus)this.Status;
            coreModelObject.ApplySecurityToken = this.ApplySecurityToken;
            coreModelObject.AllowByDefault = this.AllowByDefault;
            if (this.Resources != null)
            {
                coreModelObject.Resources = new DalsaTix.Core.Model.Resources.ResourceIdentityCollection();
                this.Resources.ConvertCollectionToCoreModel(coreModelObject.Resources);
            }
            if (this.FormEvents != null)
            {
                coreModelObject.FormEvents = new DalsaTix.Core.Model.Forms.Events.FormEventCollection();
                this.FormEvents.ConvertCollectionToCoreModel(coreModelObject.FormEvents);
            }
            if (this.LocalisedStringCollection != null)
            {
                coreModelObject.LocalisedStringCollection = new DalsaTix.Core.Model.Server.LocalisedStringCollection();
                this.LocalisedStringCollection.ConvertCollectionToCoreModel(coreModelObject.LocalisedStringCollection);
            }
            coreModelObject.LastModifiedByUserName = this.LastModifiedByUserName;
            coreModelObject.IsThemePageColor = this.IsThemePageColor;
            if (this.MobileForm != null)
            {
                coreModelObject.MobileForm = this.MobileForm.ConvertToCoreModel();
            }
            coreModelObject.ShouldTriggerOnLoad = this.ShouldTriggerOnLoad;
            coreModelObject.AssociatedLabelWidth = this.AssociatedLabelWidth;
            if (this.TabletForm != null)
            {
                coreModelObject.TabletForm = this.TabletForm.ConvertToCoreModel();
            }
            coreModelObject.UseViewport = this.UseViewport;
            coreModelObject.FormAlign = (DalsaTix.Core.Model.Enumerations.FormAlign)this.FormAlign;
            coreModelObject.TouchEnabled = this.TouchEnabled;
            coreModelObject.JavaScript = this.JavaScript;
            coreModelObject.DesignWidth = this.DesignWidth;
            coreModelObject.DesignHeight = this.DesignHeight;
            coreModelObject.PrimaryForm = (DalsaTix.Common.FormTargetDevice)this.PrimaryForm;
            coreModelObject.AllowAnyone = this.AllowAnyone;
            if (this.ResourceAccessTokens != null)
            {
                coreModelObject.ResourceAccessTokens = new DalsaTix.Core.Model.Resources.ResourceAccessCollection();
                this.ResourceAccessTokens.ConvertCollectionToCoreModel(coreModelObject.ResourceAccessTokens);
            }
            coreModelObject.ResourcePermissionType = (DalsaTix.Core.Model.Enumerations.PermissionType)this.ResourcePermissionType;
            coreModelObject.RedirectConfirmation = this.RedirectConfirmation;
            if (this.FormVariants != null)
            {
                coreModelObject.FormVariants = new DalsaTix.Core.Model.Forms.FormVariants.FormVariantCollection();
                this.FormVariants.ConvertCollectionToCoreModel(coreModelObject.FormVariants);
            }
            coreModelObject.UseBrowserTabOrder = this.UseBrowserTabOrder;
            coreModelObject.EnableColumnSplitting = this.EnableColumnSplitting;
            coreModelObject.ShowColumnSplitter = this.ShowColumnSplitter;
            coreModelObject.ExpandLastRowToFit = this.ExpandLastRowToFit;
            coreModelObject.UseRelativeHeight = this.UseRelativeHeight;
            coreModelObject.IsTestForm = this.IsTestForm;
            coreModelObject.UseDesignerSession = this.UseDesignerSession;
            coreModelObject.IsRegenerateForm = this.IsRegenerateForm;
            coreModelObject.Responsive = this.Responsive;
            if (this.SourceFormIdentity != null)
            {
                coreModelObject.SourceFormIdentity = this.SourceFormIdentity.ConvertToCoreModel();
            }
            coreModelObject.ShowMandatoryAsterisk = this.ShowMandatoryAsterisk;
            if (this.FormDataModels != null)
            {
                coreModelObject.FormDataModels = new DalsaTix.Core.Model.Server.DataModelCollection();
                this.FormDataModels.ConvertCollectionToCoreModel(coreModelObject.FormDataModels);
            }
            coreModelObject.IsVerticalNavMenuCollapsible = this.IsVerticalNavMenuCollapsible;
            coreModelObject.IsVerticalNavMenuCollapsed = this.IsVerticalNavMenuCollapsed;
            coreModelObject.ValidateSessionForActions = this.ValidateSessionForActions;
            coreModelObject.Comments = this.Comments;
            if (this.CopilotInsights != null)
            {
                coreModelObject.CopilotInsights = this.CopilotInsights.ConvertToCoreModel();
            }
            coreModelObject.DashboardChatControlVariableName = this.DashboardChatControlVariableName;
            coreModelObject.Scrolling = (DalsaTix.Core.Model.Enumerations.Scrolling)this.Scrolling;
            if (this.FormActionsUsingPageSnippetProperty != null)
            {
                coreModelObject.FormActionsUsingPageSnippetProperty = new DalsaTix.Core.Model.Forms.Events.FormActionIdentityCollection();
                this.FormActionsUsingPageSnippetProperty.ConvertCollectionToCoreModel(coreModelObject.FormActionsUsingPageSnippetProperty);
            }
            return coreModelObject;
        }

        /// <summary>
        /// Fills this object from the core model.
        /// </summary>
        public virtual void ConvertFromCoreModel(DalsaTix.Core.Model.Forms.Form coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            this.DBVersion = coreModelObject.DBVersion;
            this.FormType = (int)coreModelObject.FormType;
            if (coreModelObject.ScanVrsProfileIdentity != null)
            {
                this.ScanVrsProfileIdentity = new Agility.Sdk.Model.Capture.Scanning.ScanVrsProfileIdentity();
                this.ScanVrsProfileIdentity.ConvertFromCoreModel(coreModelObject.ScanVrsProfileIdentity);
            }
            if (coreModelObject.FormIdentity != null)
            {
                this.FormIdentity = new Agility.Sdk.Model.Forms.FormIdentity();
                this.FormIdentity.ConvertFromCoreModel(coreModelObject.FormIdentity);
            }
            if (coreModelObject.SiteIdentity != null)
            {
                this.SiteIdentity = new Agility.Sdk.Model.Forms.SiteIdentity();
                this.SiteIdentity.ConvertFromCoreModel(coreModelObject.SiteIdentity);
            }
            if (coreModelObject.HeaderIdentity != null)
            {
                this.HeaderIdentity = new Agility.Sdk.Model.Forms.FormIdentity();
                this.HeaderIdentity.ConvertFromCoreModel(coreModelObject.HeaderIdentity);
            }
            if (coreModelObject.HorizontalNavigationMenu != null)
            {
                this.HorizontalNavigationMenu = new Agility.Sdk.Model.Navigation.NavigationMenuIdentity();
                this.HorizontalNavigationMenu.ConvertFromCoreModel(coreModelObject.HorizontalNavigationMenu);
            }
            if (coreModelObject.VerticalNavigationMenu != null)
            {
                this.VerticalNavigationMenu = new Agility.Sdk.Model.Navigation.NavigationMenuIdentity();
                this.VerticalNavigationMenu.ConvertFromCoreModel(coreModelObject.VerticalNavigationMenu);
            }
            this.Title = coreModelObject.Title;
            this.Width = coreModelObject.Width;
            this.Height = coreModelObject.Height;
            this.LastModifiedDateTime = coreModelObject.LastModifiedDateTime;
            this.InternalModifiedDate = coreModelObject.InternalModifiedDate;
            this.LastModifiedByUser = coreModelObject.LastModifiedByUser;
            if (coreModelObject.Columns != null)
            {
                this.Columns = new Agility.Sdk.Model.Forms.FormColumnCollection();
                this.Columns.ConvertFromCoreModel(coreModelObject.Columns);
            }
            if (coreModelObject.InitializationVars != null)
            {
                this.InitializationVars = new Agility.Sdk.Model.Forms.InitializationVarsCollection();
                this.InitializationVars.ConvertFromCoreModel(coreModelObject.InitializationVars);
            }
            if (coreModelObject.Actions != null)
            {
                this.Actions = new Agility.Sdk.Model.Forms.Events.FormActionCollection();
                this.Actions.ConvertFromCoreModel(coreModelObject.Actions);
            }
            this.CategoryId = coreModelObject.CategoryId;
            this.UseHeader = coreModelObject.UseHeader;
            this.UseHorizontalNavigation = coreModelObject.UseHorizontalNavigation;
            this.UseVerticalNavigation = coreModelObject.UseVerticalNavigation;
            if (coreModelObject.StringMappingsCollection != null)
            {
                this.StringMappingsCollection = new Agility.Sdk.Model.Entities.StringMappingCollection();
                this.StringMappingsCollection.ConvertFromCoreModel(coreModelObject.StringMappingsCollection);
            }
            this.Language = coreModelObject.Language;
            if (coreModelObject.DisplayRules != null)
            {
                this.DisplayRules = new Agility.Sdk.Model.Forms.DisplayRuleCollection();
                this.DisplayRules.ConvertFromCoreModel(coreModelObject.DisplayRules);
            }
            if (coreModelObject.LockedBy != null)
            {
                this.LockedBy = new Agility.Sdk.Model.Resources.ResourceIdentity();
                this.LockedBy.ConvertFromCoreModel(coreModelObject.LockedBy);
            }
            this.FileName = coreModelObject.FileName;
            this.RefreshInterval = coreModelObject.RefreshInterval;
            this.BackgroundColor = coreModelObject.BackgroundColor;
            this.ForegroundColor = coreModelObject.ForegroundColor;
            this.ErrorLocation = (Int16)coreModelObject.ErrorLocation;
            this.FormLayout = (Int16)coreModelObject.FormLayout;
            this.PercentageWidth = coreModelObject.PercentageWidth;
            this.Status = (Int16)coreModelObject.Status;
            this.ApplySecurityToken = coreModelObject.ApplySecurityToken;
            this.AllowByDefault = coreModelObject.AllowByDefault;
            if (coreModelObject.Resources != null)
            {
                this.Resources = new Agility.Sdk.Model.Resources.ResourceIdentityCollection();
                this.Resources.ConvertFromCoreModel(coreModelObject.Resources);
            }
            if (coreModelObject.FormEvents != null)
            {
                this.FormEvents = new Agility.Sdk.Model.Forms.Events.FormEventCollection();
                this.FormEvents.ConvertFromCoreModel(coreModelObject.FormEvents);
            }
            if (coreModelObject.LocalisedStringCollection != null)
            {
                this.LocalisedStringCollection = new Agility.Sdk.Model.Server.LocalisedStringCollection();
                this.LocalisedStringCollection.ConvertFromCoreModel(coreModelObject.LocalisedStringCollection);
            }
            this.LastModifiedByUserName = coreModelObject.LastModifiedByUserName;
            this.IsThemePageColor = coreModelObject.IsThemePageColor;
            if (coreModelObject.MobileForm != null)
            {
                this.MobileForm = new Agility.Sdk.Model.Forms.Form();
                this.MobileForm.ConvertFromCoreModel(coreModelObject.MobileForm);
            }
            this.ShouldTriggerOnLoad = coreModelObject.ShouldTriggerOnLoad;
            this.AssociatedLabelWidth = coreModelObject.AssociatedLabelWidth;
            if (coreModelObject.TabletForm != null)
            {
                this.TabletForm = new Agility.Sdk.Model.Forms.Form();
                this.TabletForm.ConvertFromCoreModel(coreModelObject.TabletForm);
            }
            this.UseViewport = coreModelObject.UseViewport;
            this.FormAlign = (Int16)coreModelObject.FormAlign;
            this.TouchEnabled = coreModelObject.TouchEnabled;
            this.JavaScript = coreModelObject.JavaScript;
            this.DesignWidth = coreModelObject.DesignWidth;
            this.DesignHeight = coreModelObject.DesignHeight;
            this.PrimaryForm = (Int16)coreModelObject.PrimaryForm;
            this.AllowAnyone = coreModelObject.AllowAnyone;
            if (coreModelObject.ResourceAccessTokens != null)
            {
                this.ResourceAccessTokens = new Agility.Sdk.Model.Resources.ResourceAccessCollection();
                this.ResourceAccessTokens.ConvertFromCoreModel(coreModelObject.ResourceAccessTokens);
            }
            this.ResourcePermissionType = (Int16)coreModelObject.ResourcePermissionType;
            this.RedirectConfirmation = coreModelObject.RedirectConfirmation;
            if (coreModelObject.FormVariants != null)
            {
                this.FormVariants = new Agility.Sdk.Model.Forms.FormVariants.FormVariantCollection();
                this.FormVariants.ConvertFromCoreModel(coreModelObject.FormVariants);
            }
            this.UseBrowserTabOrder = coreModelObject.UseBrowserTabOrder;
            this.EnableColumnSplitting = coreModelObject.EnableColumnSplitting;
            this.ShowColumnSplitter = coreModelObject.ShowColumnSplitter;
            this.ExpandLastRowToFit = coreModelObject.ExpandLastRowToFit;
            this.UseRelativeHeight = coreModelObject.UseRelativeHeight;
            this.IsTestForm = coreModelObject.IsTestForm;
            this.UseDesignerSession = coreModelObject.UseDesignerSession;
            this.IsRegenerateForm = coreModelObject.IsRegenerateForm;
            this.Responsive = coreModelObject.Responsive;
            if (coreModelObject.SourceFormIdentity != null)
            {
                this.SourceFormIdentity = new Agility.Sdk.Model.Forms.FormIdentity();
                this.SourceFormIdentity.ConvertFromCoreModel(coreModelObject.SourceFormIdentity);
            }
            this.ShowMandatoryAsterisk = coreModelObject.ShowMandatoryAsterisk;
            if (coreModelObject.FormDataModels != null)
            {
                this.FormDataModels = new Agility.Sdk.Model.Server.DataModelCollection();
                this.FormDataModels.ConvertFromCoreModel(coreModelObject.FormDataModels);
            }
            this.IsVerticalNavMenuCollapsible = coreModelObject.IsVerticalNavMenuCollapsible;
            this.IsVerticalNavMenuCollapsed = coreModelObject.IsVerticalNavMenuCollapsed;
            this.ValidateSessionForActions = coreModelObject.ValidateSessionForActions;
            this.Comments = coreModelObject.Comments;
            if (coreModelObject.CopilotInsights != null)
            {
                this.CopilotInsights = new Agility.Sdk.Model.Forms.CopilotInsights();
                this.CopilotInsights.ConvertFromCoreModel(coreModelObject.CopilotInsights);
            }
            this.DashboardChatControlVariableName = coreModelObject.DashboardChatControlVariableName;
            this.Scrolling = (Int16)coreModelObject.Scrolling;
            if (coreModelObject.FormActionsUsingPageSnippetProperty != null)
            {
                this.FormActionsUsingPageSnippetProperty = new Agility.Sdk.Model.Forms.FormActionIdentityCollection();
                this.FormActionsUsingPageSnippetProperty.ConvertFromCoreModel(coreModelObject.FormActionsUsingPageSnippetProperty);
            }
        }

        /// <summary>
        /// Creates the events a new form of this kind starts with: the core form of the same kind
        /// makes them, and they are read back into FormEvents.
        /// </summary>
        public virtual void CreateEvents()
        {
            var coreModelObject = this.ConvertToCoreModel();
            coreModelObject.CreateEvents();
            this.FormEvents = new Agility.Sdk.Model.Forms.Events.FormEventCollection();
            this.FormEvents.ConvertFromCoreModel(coreModelObject.FormEvents);
        }

        /// <summary>
        /// Raised when a form property that reports its changes is set.
        /// </summary>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises PropertyChanged for the named property.
        /// </summary>
        protected void OnPropertyChanged(string propertyName)
        {
            var handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
