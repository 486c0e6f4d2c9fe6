/*
 * Models a designed form as a data-contract object: its identity, site, layout columns, actions,
 * variables, rules, events, access settings and optional mobile and tablet variants, which are
 * themselves Form instances. The KnownType list lets DataContractSerializer read any listed
 * derived form wherever a Form is declared. The constructors build on each other: the identity and
 * type overloads first run the default constructor, then copy values in. Persistence goes through
 * a form repository from RepositoryFactory, and XML conversion goes through XmlConverter.
 * GetFormElements walks columns, rows, cells and controls to build a flat list of named elements,
 * sorted by name.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using Agility.Common;
using Agility.Common.Validation;
using DalsaTix.Common;
using DalsaTix.Common.Xml;
using DalsaTix.Core.Model.Capture.Scanning;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Forms.Controls;
using DalsaTix.Core.Model.Forms.Controls.MobileControls;
using DalsaTix.Core.Model.Forms.Events;
using DalsaTix.Core.Model.Forms.FormVariants;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Core.Model.Navigation;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Server;
using Newtonsoft.Json;
using DalsaTix.Core.Model.Entities;

namespace DalsaTix.Core.Model.Forms
{
    [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = ":: Base Class")]
    [KnownType(typeof(SimpleForm))]
    [KnownType(typeof(MFPForm))]
    [KnownType(typeof(SimpleMFPForm))]
    [KnownType(typeof(MFPWorkQueueForm))]
    [KnownType(typeof(MFPScanCNJForm))]
    [KnownType(typeof(MFPScanTakeActivityForm))]
    [KnownType(typeof(MFPTakeActivityForm))]
    [KnownType(typeof(MultiviewForm))]
    [KnownType(typeof(LogOnForm))]
    [KnownType(typeof(WorkQueueForm))]
    [KnownType(typeof(CaptureScanCNJForm))]
    [KnownType(typeof(TouchRow))]
    [KnownType(typeof(TouchCell))]
    [KnownType(typeof(TouchFormColumn))]
    [KnownType(typeof(EntityForm))]
    [KnownType(typeof(CaptureDocumentReviewActivityForm))]
    [KnownType(typeof(CaptureScanActivityForm))]
    [KnownType(typeof(CaptureDORDALIXScanCNJForm))]
    [KnownType(typeof(CaptureActivityForm))]
    [KnownType(typeof(VerificationActivityMultiviewForm))]
    [KnownType(typeof(ValidationActivityMultiviewForm))]
    [KnownType(typeof(ScanActivityMultiviewForm))]
    [KnownType(typeof(DocumentForm))]
    [KnownType(typeof(FolderForm))]
    [KnownType(typeof(DocumentReviewActivityMultiviewForm))]
    [KnownType(typeof(CaptureVerificationActivityForm))]
    [KnownType(typeof(CaptureValidationActivityForm))]
    [KnownType(typeof(CaptureScanCNJForm))]
    [KnownType(typeof(CaptureForm))]
    [DataContract]
    public partial class Form : IRepositoryPersistable, IXmlConvertible
    {
        /// <summary>
        /// Starts as an empty string, so DBVersion reads back empty rather than null on a form that
        /// never had a version assigned.
        /// </summary>
        private string databaseVersion = String.Empty;
        /// <summary>
        /// The order matters: PercentageWidth is set to 100 before Initialize runs, and
        /// ExpandLastRowToFit is set to false after it, so that flag always ends up false whatever
        /// Initialize does.
        /// </summary>
        public Form()
        {
            this.PercentageWidth = 100d;

            Initialize();
            this.ExpandLastRowToFit = false;
        }


        /// <summary>
        /// Copies Id, Name and Version onto the FormIdentity the default constructor left in place,
        /// rather than keeping the caller's object. FormIdentity must therefore be non-null once
        /// this() returns, or these assignments throw.
        /// </summary>
        public Form(FormIdentity formIdentity)
            : this()
        {
            // Rejects a null identity before any of its values are read.
            ArgumentValidator.ValidateForNotNull("formIdentity", formIdentity);
            this.FormIdentity.Id = formIdentity.Id;
            this.FormIdentity.Name = formIdentity.Name;
            this.FormIdentity.Version = formIdentity.Version;
        }

        /// <summary>
        /// Passes a freshly constructed FormIdentity, so the copied Id, Name and Version are
        /// whatever that type defaults to; only FormType comes from the caller.
        /// </summary>
        public Form(FormType formType) : this(new FormIdentity())
        {
            this.FormType = formType;
        }

        [DataMember]
        public string DBVersion { get { return this.databaseVersion; } set { this.databaseVersion = value; } }

        /// <summary>
        /// Marked XmlIgnore and given no DataMember, so neither XmlSerializer nor the data contract
        /// carries this flag; it only lives on the in-memory instance.
        /// </summary>
        [XmlIgnore]
        public bool DeployingCaptureActivityForm { get; set; }

        [DataMember]
        public FormType FormType { get; set; }
        
        [DataMember]
        public ScanVrsProfileIdentity ScanVrsProfileIdentity { get; set; }

        [DataMember]
        public FormIdentity FormIdentity { get; set; }

        [DataMember]
        public SiteIdentity SiteIdentity { get; set; }

        /// <summary>
        /// The form's site as a runtime identity; it is the default site when the form has no
        /// site or its site is the default workspace.
        /// </summary>
        [XmlIgnore]
        public RuntimeFormIdentity Site
        {
            // Each read builds a new RuntimeFormIdentity that shares this form's FormIdentity and
            // SiteIdentity objects. For example, a SiteIdentity named "Sales" gives IsDefaultSite
            // false, while a null SiteIdentity or an empty name gives true.
            get { return new RuntimeFormIdentity { FormIdentity = this.FormIdentity, SiteIdentity = this.SiteIdentity, IsDefaultSite = this.SiteIdentity == null || string.IsNullOrEmpty(this.SiteIdentity.Name) || this.SiteIdentity.Name == "TaldeRoWorkspace" }; }
        }

        [DataMember]
        public FormIdentity HeaderIdentity { get; set; }

        [DataMember]
        public NavigationMenuIdentity HorizontalNavigationMenu { get; set; }

        [DataMember]
        public NavigationMenuIdentity VerticalNavigationMenu { get; set; }

        [DataMember]
        public string Title { get; set; }

        [DataMember]
        public double Width { get; set; }

        [DataMember]
        public double Height { get; set; }

        [DataMember]
        public DateTime LastModifiedDateTime { get; set; }

        /// <summary>
        /// Backing field for InternalModifiedDate; the setter keeps it in step with the variant
        /// forms.
        /// </summary>
        private DateTime internalModifiedDate;

        [DataMember]
        public DateTime InternalModifiedDate
        {
            get
            {
                return this.internalModifiedDate;
            }
            set
            {
                internalModifiedDate = value;
                // The variants are Forms too, so their own setters pass the same value on to any
                // variants they hold.
                if(MobileForm != null)
                    MobileForm.InternalModifiedDate = value;
                
                if(TabletForm != null)
                    TabletForm.InternalModifiedDate = value;
            }
        }

        [DataMember]
        public string LastModifiedByUser { get; set; }

        [DataMember]
        public FormColumnCollection Columns { get; set; }

        [DataMember]
        public InitializationVarsCollection InitializationVars { get; set; }

        [DataMember]
        public FormActionCollection Actions { get; set; }

        [DataMember]
        public FormVariableCollection FormVariables { get; set; }

        [DataMember]
        public string CategoryId { get; set; }

        /// <summary>
        /// These three flags are nullable, so a form can hold null here as well as true or false.
        /// </summary>
        [DataMember]
        public Boolean? UseHeader { get; set; }

        [DataMember]
        public Boolean? UseHorizontalNavigation { get; set; }
        
        [DataMember]
        public Boolean? UseVerticalNavigation { get; set; }        

        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Localised", Justification = "This is a valid term for us")]
        [DataMember]
        public StringMappingEntityCollection StringMappingsCollection { get; set; }

        [DataMember]
        public string Language { get; set; }

        [DataMember]
        public DisplayRuleCollection DisplayRules { get; set; }

        [DataMember]
        public CalculationRuleCollection CalculationRules { get; set; }
        [DataMember]
        public ResourceIdentity LockedBy { get; set; }

        [DataMember]
        public string FileName { get; set; }

        [DataMember]
        public int RefreshInterval { get; set; }

        [DataMember]
        public string BackgroundColor { get; set; }

        [DataMember]
        public string ForegroundColor { get; set; }

        [DataMember]
        public ErrorLocation ErrorLocation { get; set; }

        [DataMember]
        public FormLayout FormLayout { get; set; }

        [DataMember]
        public double PercentageWidth { get; set; }

        [DataMember]
        public FormStatus Status { get; set; }

        [DataMember]
        public bool ApplySecurityToken { get; set; }

        [DataMember]
        public bool AllowByDefault { get; set; }

        [DataMember]
        public ResourceIdentityCollection Resources { get; set; }
        [DataMember]
        public FormEventCollection FormEvents { get; set; }

        /// <summary>
        /// Carried by the data contract but excluded from XmlSerializer output by XmlIgnore.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Localised", Justification = "Valid Data")]
        [DataMember]
        [XmlIgnore]
        public LocalisedStringCollection LocalisedStringCollection { get; set; }
        [DataMember]
        public string LastModifiedByUserName { get; set; }
        [DataMember]
        public bool IsThemePageColor { get; set; }

        /// <summary>
        /// A full Form used as the mobile variant. GetHeaderForm and the InternalModifiedDate
        /// setter both look into it.
        /// </summary>
        [DataMember]
        public Form MobileForm { get; set; }
        [DataMember]
        public bool ShouldTriggerOnLoad { get; set; }
        [DataMember]
        public FormGenerationSettings FormGenerationSettings { get; set; }
        [DataMember]
        public double AssociatedLabelWidth { get; set; }

        [DataMember]
        public Form TabletForm { get; set; }

        /// <summary>
        /// Virtual and true here; a derived form can override it to return false.
        /// </summary>
        public virtual bool ShouldSaveGeneratedHtml { get { return true; } }

        public virtual bool ShouldSaveGeneratedMainJSFile { get { return true; } }
        #region Touch Properties

        [DataMember]
        public bool UseViewport { get; set; }

        [DataMember]
        public Viewport ViewportSettings { get; set; }

        [DataMember]
        public BackgroundSettings BackgroundSettings { get; set; }

        [DataMember]
        public FormAlign FormAlign { get; set; }

        [DataMember]
        public bool TouchEnabled { get; set; }

        [DataMember]
        public string JavaScript { get; set; }

        [DataMember(IsRequired=false)]
        public MobileFormProperties MobileFormProperties { get; set; }

        [DataMember(IsRequired = false)]
        public TouchNavigationView NavigationView { get; set; }
        /// <summary>
        /// Stores the design time width of the device when generating the form from desinger application.
        /// </summary>
        [DataMember(IsRequired = false)]
        public double DesignWidth { get; set; }

        /// <summary>
        /// Stores the design time height of the device when generating the form from desinger application.
        /// </summary>
        [DataMember(IsRequired = false)]
        public double DesignHeight { get; set; }

        [DataMember(IsRequired = false)]
        public FormTargetDevice PrimaryForm { get; set; }

        #endregion

        [DataMember]
        public bool AllowAnyone { get; set; }

        [DataMember]
        public ResourceAccessCollection ResourceAccessTokens { get; set; }

        [DataMember]
        public PermissionType ResourcePermissionType { get; set; }

        [DataMember]
        public bool RedirectConfirmation { get; set; }

        [DataMember]
        public ThemeSummary ThemeSummary { get; set; }

        [DataMember]
        public RedirectOnLoadErrorSettings RedirectOnLoadErrorForm { get; set; }

        [DataMember]
        public FormVariantCollection FormVariants { get; set; }

        [DataMember]
        public bool UseBrowserTabOrder { get; set; }

        [DataMember]
        public bool EnableColumnSplitting { get; set; }

        [DataMember]
        public bool ShowColumnSplitter { get; set; }

        [DataMember(IsRequired=false)]
        public bool ExpandLastRowToFit { get; set; }

        [DataMember(IsRequired = false)]
        public bool UseRelativeHeight { get; set; }

        /// <summary>
        /// For internal use by the server only.
        /// Indicated if this form represents the testform role currently being executed. 
        /// Setting this property from the client will have no outcome on the server.
        /// </summary>
        [DataMember]
        [XmlIgnore]
        public bool IsTestForm { get; set; }

        [DataMember]
        [XmlIgnore]
        public bool UseDesignerSession { get; set; }

        [DataMember]
        [XmlIgnore]
        public bool IsRegenerateForm { get; set; }

        [DataMember(IsRequired = false)]
        public bool Responsive { get; set; }


        [DataMember(IsRequired = false)]
        public FormIdentity SourceFormIdentity { get; set; }

        [DataMember(IsRequired = false)]
        public bool ShowMandatoryAsterisk { get; set; }

        [DataMember(IsRequired = false)]
        public DataModelCollection FormDataModels { get; set; }

        [DataMember(IsRequired = false)]
        public FormVariableCollection MappedFormVariables { get; set; }

        [DataMember(IsRequired = false)]
        public bool IsVerticalNavMenuCollapsible { get; set; }

        [DataMember(IsRequired = false)]
        public bool IsVerticalNavMenuCollapsed { get; set; }

        [DataMember(IsRequired = false)]
        public bool ValidateSessionForActions { get; set; }

        [DataMember(IsRequired = false)]
        public string Comments { get; set; }

        [DataMember(IsRequired=false)]
        public CopilotInsights CopilotInsights { get; set; }

        [DataMember(IsRequired=false)]
        public string DashboardChatControlVariableName { get; set; }

        [DataMember]
        public Scrolling Scrolling { get; set; }

        /// <summary>
        /// To cache the custom page initialization form actions 
        /// which uses the form.MobileFormProperties.PageInitializationEntry property
        /// </summary>
        [DataMember]
        public FormActionIdentityCollection FormActionsUsingPageSnippetProperty { get; set; }
        
        /// <summary>
        /// Throws away any existing FormEvents and rebuilds the collection with three events, each
        /// with an empty action list, in the order Loaded, BeforeRender, AfterRender.
        /// CopilotInsights must be non-null before this is called, because its type is read
        /// unconditionally.
        /// </summary>
        public virtual void CreateEvents()
        {
            FormEvents = new FormEventCollection();
            var formLoadedEvent = new FormEvent() { Actions = new FormActionSummaryCollection(), EventType = FormEventType.Loaded };
            var formBeforeRenderEvent = new FormEvent() { Actions = new FormActionSummaryCollection(), EventType = FormEventType.BeforeRender };
            var formAfterRenderEvent = new FormEvent() { Actions = new FormActionSummaryCollection(), EventType = FormEventType.AfterRender };
            FormEvents.Add(formLoadedEvent);
            FormEvents.Add(formBeforeRenderEvent);
            FormEvents.Add(formAfterRenderEvent);

            // Copilot insights get their own events only when an insights type other than None is
            // set.
            if (CopilotInsights.CopilotInsightsType != CopilotInsightsType.None)
                CopilotInsights.CreateEvents();
        }

        /// <summary>
        /// Hands this instance to the repository and ignores any return value, so whatever GetForm
        /// loads has to arrive through the object passed in.
        /// </summary>
        public void LoadFromRepository()
        {
            IFormRepository formRepository = RepositoryFactory.CreateFormRepository();
            formRepository.GetForm(this);
        }

        public void SaveToRepository()
        {
            IFormRepository formRepository = RepositoryFactory.CreateFormRepository();
            // The identity the repository returns replaces this form's FormIdentity, so after
            // saving the instance carries the repository's identity rather than the one it had
            // before.
            var formIdentity = formRepository.AddForm(this, false);
            this.FormIdentity = formIdentity;

        }

        /// <summary>
        /// Fills this instance in place and always returns null, so callers must read the converted
        /// data from the instance, not from the return value.
        /// </summary>
        public object ConvertFromXml(XmlData xmlData, Object converterFilter)
        {
            ArgumentValidator.ValidateForNotNull("xmlData", xmlData);
            XmlConverter.ConvertFromXml(xmlData, this, converterFilter);

            return null;
        }

        /// <summary>
        /// Both existingXmlData and options are ignored; every call builds a new XmlData from the
        /// current state of this instance.
        /// </summary>
        public XmlData ConvertToXml(XmlData existingXmlData, Object options)
        {
            var xmlData = new XmlData { Xml = XmlConverter.ConvertToXml(this) };

            return xmlData;
        }

        public string GetFormDBVersionFromProductVersion(string productDatabaseVersion)
        {
            ArgumentValidator.ValidateStringForNotNullOrEmpty("productDatabaseVersion", productDatabaseVersion);
            int index = productDatabaseVersion.IndexOf('.');
            int secondIndex = productDatabaseVersion.IndexOf('.', index + 1);
            string databaseVersion = secondIndex < 0 ? productDatabaseVersion : productDatabaseVersion.Substring(0, secondIndex);

            return databaseVersion;
        }

        /// <summary>
        /// Works on the argument, not on this instance. It checks the form itself, then its mobile
        /// variant, then its tablet variant, and returns the first one whose HeaderIdentity is set.
        /// </summary>
        public Form GetHeaderForm(Form form)
        {
            ArgumentValidator.ValidateForNotNull("form", form);

            // This is the fallback: when none of the three has a HeaderIdentity, a new default
            // Form is returned instead of null.
            var header = new Form();
            if (form.HeaderIdentity != null)
            {
                header = form;
            }
            else if (form.MobileForm != null &&
                     form.MobileForm.HeaderIdentity != null)
            {
                header = form.MobileForm;
            }
            else if (form.TabletForm != null &&
              form.TabletForm.HeaderIdentity != null)
            {
                header = form.TabletForm;
            }

            return header;
        }

        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "required")]
        public FormElement2Collection GetFormElements()
        {
            var formElements = new FormElement2Collection();
            // Only holds the name of the control being processed, which is passed on to the tab
            // and table helpers.
            var formName = String.Empty;

            foreach (var formColumn in Columns)
            {
                foreach (var formRow in formColumn.Rows)
                {
                    foreach (var cell in formRow.Cells)
                    {
                        if (cell != null)
                        {
                            // A cell entry uses the cell's own name and id, with ControlType set
                            // to Cell.
                            formElements.Add(new FormElement2() { Name = cell.Name, ControlType = FormControlType.Cell, Id = cell.Id });
                        }
                        foreach (var control in cell.CellControls)
                        {

                            // Both Tab and TouchTab take this branch. No entry for the tab is
                            // added here; the tab and its name go to GetTabElements together with
                            // the shared collection, and that method appends to it.
                            if (control.ControlType == FormControlType.Tab || control.ControlType == FormControlType.TouchTab)
                            {
                                formName = control.Name;
                                GetTabElements(control as TabControl, formName, formElements);
                            }
                            else
                            {
                                formName = control.Name;
                                formElements.Add(new FormElement2() { Name = formName, ControlType = control.ControlType, Id = control.Id });
                                // Table, CaptureTable and TouchTable each keep their own entry,
                                // and then GetTableColumns appends their columns to the same
                                // collection under the table's name.
                                if (control.ControlType == FormControlType.Table || control.ControlType == FormControlType.CaptureTable || control.ControlType == FormControlType.TouchTable)
                                {
                                    this.GetTableColumns(control, formElements, formName);
                                }
                            }
                        }
                    }
                }
            }

            var formElements2 = new FormElement2Collection();
            
            // OrderBy is a stable sort using the default string comparer. Entries with equal names
            // keep their traversal order, so a cell and a control that share a name stay in the
            // order they were found.
            foreach (FormElement2 item in formElements.OrderBy(x => x.Name).ToList())
            {
                formElements2.Add(item);
            }

            return formElements2;
        }
    }
}
