/*
 * Defines the serializable SDK forms of several form actions, plus the Credentials and
 * FuzzyDatabaseHost helpers, and converts each one to and from its counterpart in the DalsaTix
 * core model. Each action derives from FormAction and carries a DataContract, so the data contract
 * serializer can send it. Most action setters raise OnPropertyChanged so bound views stay current.
 * ConvertToCoreModel builds a new core object and copies values into it, turning nested SDK
 * objects into core objects through their own ConvertToCoreModel. ConvertFromCoreModel checks its
 * argument for null, then fills the current instance. Some classes pass the common action fields
 * to FormAction's overloads, while others copy Identity, Method, Description and Languages by
 * hand.
 */
namespace Agility.Sdk.Model.Forms.Events
{
    using System;
    using System.Drawing.Design;
    using System.Runtime.Serialization;
    using Agility.Sdk.Model.Forms.ActionMenus;
    using Agility.Sdk.Model.Forms.Controls;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Capture.Scanning;
    using Agility.Sdk.Model.Common;
    using DalsaTix.Core.Model.Enumerations;
    using Agility.Sdk.Model.Navigation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;
    using System.ComponentModel;
    using System.Diagnostics.CodeAnalysis;

    #region Scan Actions

    /// <summary>
    /// Multifunction-printer scan action: which document and folder the scan maps to, which scan
    /// profile it uses (a fixed one or a dynamic one), and whether it previews and completes on the
    /// server.
    /// </summary>
    [DataContract(Namespace = "http://www.galtarix.com/agility/services/sdk", Name = "MFPScanAction")]
    public class MFPScanAction : FormAction
    {
        /// <summary>
        /// Backing field for DocumentId; the setter always raises a notification, even when the new
        /// value equals the old one.
        /// </summary>
        private MappedItem documentId;
        [DataMember(Name = "DocumentId", Order = 0, IsRequired = false)]
        public MappedItem DocumentId
        {
            get
            {
                return this.documentId;
            }

            set
            {
                this.documentId = value;
                this.OnPropertyChanged("DocumentId");
            }
        }

        private MappedItem folderId;
        [DataMember(Name = "FolderId", Order = 1, IsRequired = false)]
        public MappedItem FolderId
        {
            get
            {
                return this.folderId;
            }

            set
            {
                this.folderId = value;
                this.OnPropertyChanged("FolderId");
            }
        }

        /// <summary>
        /// A fixed profile identity, held alongside the DynamicScanVrsProfileIdentity source below;
        /// conversion carries both across and never clears one to favour the other.
        /// </summary>
        private ScanVrsProfileIdentity scanVrsProfileIdentity;
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Vrs", Justification = "Need to be like this")]
        [DataMember(Name = "ScanVrsProfileIdentity", Order = 3, IsRequired = false)]
        public ScanVrsProfileIdentity ScanVrsProfileIdentity
        {
            get
            {
                return this.scanVrsProfileIdentity;
            }

            set
            {
                // Raises the notification only when the != comparison reports a change, so
                // assigning the current value again is silent.
                if (this.scanVrsProfileIdentity != value)
                {
                    this.scanVrsProfileIdentity = value;
                    OnPropertyChanged("ScanVrsProfileIdentity");
                }
            }
        }

        private bool scanPreview;
        [DataMember(Name = "ScanPreview", Order = 4, IsRequired = false)]
        public bool ScanPreview
        {
            get
            {
                return this.scanPreview;
            }

            set
            {
                // Change check: ScanPreview = true on an action that already previews raises no
                // event.
                if (scanPreview != value)
                {
                    this.scanPreview = value;
                    OnPropertyChanged("ScanPreview");
                }
            }
        }

        /// <summary>
        /// Defaults to true in the constructor; because the field starts false, that first
        /// assignment passes the change check and raises a notification on a new instance.
        /// </summary>
        private bool completeOnServer;
        [DataMember(Name = "CompleteOnServer", Order = 5, IsRequired = false)]
        public bool CompleteOnServer
        {
            get
            {
                return this.completeOnServer;
            }

            set
            {
                if (completeOnServer != value)
                {
                    completeOnServer = value;
                    this.OnPropertyChanged("CompleteOnServer");
                }
            }
        }

        /// <summary>
        /// A PropertyValueSource for the profile, converted only when non-null, like the fixed
        /// identity.
        /// </summary>
        private PropertyValueSource dynamicScanVrsProfileIdentity;
        [DataMember(Name = "DynamicScanVrsProfileIdentity", Order = 6, IsRequired = false)]
        public PropertyValueSource DynamicScanVrsProfileIdentity
        {
            get
            {
                return this.dynamicScanVrsProfileIdentity;
            }

            set
            {
                if (dynamicScanVrsProfileIdentity != value)
                {
                    this.dynamicScanVrsProfileIdentity = value;
                    OnPropertyChanged("DynamicScanVrsProfileIdentity");
                }
            }
        }

        /// <summary>
        /// Creates a fresh FormActionIdentity and tags it with the MFPScan action type, so the core
        /// side can tell what kind of action this is.
        /// </summary>
        public MFPScanAction()
        {
            this.Identity = new FormActionIdentity();
            this.Identity.ActionType = (short)DalsaTix.Core.Model.Enumerations.FormActionType.MFPScan;
            // Set the default value to server.
            this.CompleteOnServer = true;
        }

        /// <summary>
        /// Copies only the six scan-specific settings onto another scan action. Base action fields
        /// such as Identity and Description are left as they were on the target. Reference-typed
        /// values are shared, not cloned, so both actions then point at the same MappedItem and
        /// profile objects.
        /// </summary>
        public void CopyProperties(MFPScanAction scanAction)
        {
            // Throws through ArgumentValidator when the target is null, before any field is
            // touched.
            ArgumentValidator.ValidateForNotNull("scanAction", scanAction);
            scanAction.FolderId = FolderId;
            scanAction.DocumentId = this.DocumentId;
            scanAction.ScanVrsProfileIdentity = this.ScanVrsProfileIdentity;
            scanAction.ScanPreview = this.ScanPreview;
            scanAction.CompleteOnServer = this.CompleteOnServer;
            // Writes the target's backing field directly rather than its property, so the target
            // raises no change notification for the dynamic profile.
            scanAction.dynamicScanVrsProfileIdentity = this.dynamicScanVrsProfileIdentity;
        }

        /// <summary>
        /// Builds a new core MFPScanAction. The base overload handles the shared action fields
        /// first, then the scan fields are layered on top.
        /// </summary>
        public override DalsaTix.Core.Model.Forms.Events.FormAction ConvertToCoreModel()
        {
            var rtnval = new DalsaTix.Core.Model.Forms.Events.MFPScanAction();

            base.ConvertToCoreModel(rtnval);
            // Each nested value is converted only when present; a null here leaves the core
            // object's own default in place.
            if (this.DocumentId != null)
            {
                rtnval.DocumentId = this.DocumentId.ConvertToCoreModel();
            }

            if (this.FolderId != null)
            {
                rtnval.FolderId = this.FolderId.ConvertToCoreModel();
            }

            if (this.ScanVrsProfileIdentity != null)
            {
                rtnval.ScanVrsProfileIdentity = this.ScanVrsProfileIdentity.ConvertToCoreModel();
            }

            // The two flags are value types and are always copied, with no null check needed.
            rtnval.ScanPreview = this.ScanPreview;
            rtnval.CompleteOnServer = this.CompleteOnServer;
            if (this.DynamicScanVrsProfileIdentity != null)
            {
                rtnval.DynamicScanVrsProfileIdentity = this.DynamicScanVrsProfileIdentity.ConvertToCoreModel();
            }

            return rtnval;
        }

        /// <summary>
        /// Fills this instance from a core scan action. The argument must really be a core
        /// MFPScanAction, because the result of the "as" cast is used without a check.
        /// </summary>
        public override void ConvertFromCoreModel(DalsaTix.Core.Model.Forms.Events.FormAction coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            var realType = coreModelObject as DalsaTix.Core.Model.Forms.Events.MFPScanAction;

            // Base fields are read from the general FormAction view before the scan-specific
            // members are read from the cast object.
            base.ConvertFromCoreModel(coreModelObject);
            // Each nested SDK object is rebuilt from scratch when the core value exists. When the
            // core value is null, the current SDK value is kept, not cleared. For example, an
            // action whose FolderId is already set keeps that folder even if the core FolderId is
            // null.
            if (realType.DocumentId != null)
            {
                this.DocumentId = new MappedItem();
                this.DocumentId.ConvertFromCoreModel(realType.DocumentId);
            }

            if (realType.FolderId != null)
            {
                this.FolderId = new MappedItem();
                this.FolderId.ConvertFromCoreModel(realType.FolderId);
            }

            if (realType.ScanVrsProfileIdentity != null)
            {
                this.ScanVrsProfileIdentity = new ScanVrsProfileIdentity();
                this.ScanVrsProfileIdentity.ConvertFromCoreModel(realType.ScanVrsProfileIdentity);
            }

            // Flags are always overwritten from the core object, so their setters raise
            // notifications only when the values differ.
            this.ScanPreview = realType.ScanPreview;
            this.CompleteOnServer = realType.CompleteOnServer;
            if (realType.DynamicScanVrsProfileIdentity != null)
            {
                this.DynamicScanVrsProfileIdentity = new PropertyValueSource();
                this.DynamicScanVrsProfileIdentity.ConvertFromCoreModel(realType.DynamicScanVrsProfileIdentity);
            }
        }

        /// <summary>
        /// Writes the scan fields onto a core object that the caller supplies, so a derived class
        /// can fill its own core subtype. The base call's result is assigned back to the parameter,
        /// and the scan fields are written onto whatever object the base returns.
        /// </summary>
        protected void ConvertToCoreModel(DalsaTix.Core.Model.Forms.Events.MFPScanAction coreModelObject)
        {
            // The cast expects the base overload to return an MFPScanAction-compatible object; any
            // other type would throw InvalidCastException.
            coreModelObject = (DalsaTix.Core.Model.Forms.Events.MFPScanAction)base.ConvertToCoreModel(coreModelObject);
            if (this.DocumentId != null)
            {
                coreModelObject.DocumentId = this.DocumentId.ConvertToCoreModel();
            }

            if (this.FolderId != null)
            {
                coreModelObject.FolderId = this.FolderId.ConvertToCoreModel();
            }

            if (this.ScanVrsProfileIdentity != null)
            {
                coreModelObject.ScanVrsProfileIdentity = this.ScanVrsProfileIdentity.ConvertToCoreModel();
            }

            coreModelObject.ScanPreview = this.ScanPreview;
            coreModelObject.CompleteOnServer = this.CompleteOnServer;
            if (this.DynamicScanVrsProfileIdentity != null)
            {
                coreModelObject.DynamicScanVrsProfileIdentity = this.DynamicScanVrsProfileIdentity.ConvertToCoreModel();
            }
        }
    }

    #endregion // Scan Actions

    #region Kapow Actions

    /// <summary>
    /// This action is to execute kapow process and fetch values to form
    /// </summary>
    [DataContract(Namespace = "http://www.galtarix.com/agility/services/sdk", Name = "KapowAction")]
    public class KapowAction : FormAction
    {
        /// <summary>
        /// Adds no settings of its own; everything it carries comes from FormAction.
        /// </summary>
        public KapowAction()
        {
        }

        /// <summary>
        /// Creates the core KapowAction and lets the base overload fill the shared fields. The
        /// result is cast back to the concrete core type before it is returned.
        /// </summary>
        public override DalsaTix.Core.Model.Forms.Events.FormAction ConvertToCoreModel()
        {
            DalsaTix.Core.Model.Forms.Events.KapowAction coreKapowAction = new DalsaTix.Core.Model.Forms.Events.KapowAction();
            coreKapowAction = (DalsaTix.Core.Model.Forms.Events.KapowAction)base.ConvertToCoreModel(coreKapowAction);
            return coreKapowAction;
        }

        /// <summary>
        /// Only the base fields need reading, so no cast to the core KapowAction is made.
        /// </summary>
        public override void ConvertFromCoreModel(DalsaTix.Core.Model.Forms.Events.FormAction coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            base.ConvertFromCoreModel(coreModelObject);
        }
    }

    #endregion // Kapow Actions

    #region General Actions

    /// <summary>
    /// User name and password pair, kept as plain strings and copied one-to-one between the SDK and
    /// the core model.
    /// </summary>
    [DataContract(Namespace = "http://www.galtarix.com/agility/services/sdk", Name = "Credentials")]
    public class Credentials : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Forms.Events.Credentials>
    {
        public Credentials()
        {
        }

        [DataMember(Name = "UserName", Order = 1, IsRequired = false)]
        public string UserName
        {
            get;
            set;
        }

        [DataMember(Name = "Password", Order = 2, IsRequired = false)]
        public string Password
        {
            get;
            set;
        }

        /// <summary>
        /// This is done to maintain the backward compatibility. Since this DTO is now being used in the Classes whose DTO is being maintained in their own individual dlls, we need these extension properties to get them reflected in those too.
        /// Implement ExtensionData until we completely separate out these DTOs for each CPT
        /// </summary>
        public ExtensionDataObject ExtensionData
        {
            get;
            set;
        }

        /// <summary>
        /// Always returns a new core object. Null strings stay null.
        /// </summary>
        public DalsaTix.Core.Model.Forms.Events.Credentials ConvertToCoreModel()
        {
            DalsaTix.Core.Model.Forms.Events.Credentials rtnval = new DalsaTix.Core.Model.Forms.Events.Credentials();
            rtnval.UserName = this.UserName;
            rtnval.Password = this.Password;

            return rtnval;
        }

        /// <summary>
        /// Overwrites both values, so a null in the core object clears the local value.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Forms.Events.Credentials coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            this.UserName = coreModelObject.UserName;
            this.Password = coreModelObject.Password;
        }

        /// <summary>
        /// Shallow copy: the strings are immutable, so the copy's values are independent, but the
        /// ExtensionData reference is shared with the original.
        /// </summary>
        public Credentials Clone()
        {
            return (Credentials)this.MemberwiseClone();
        }
    }

    /// <summary>
    /// Form action that carries a script string.
    /// </summary>
    [DataContract(Namespace = "http://www.galtarix.com/agility/services/sdk", Name = "JavaScriptAction")]
    public class JavaScriptAction : FormAction
    {
        private string script;
        public JavaScriptAction()
        {
            // Starts Script as an empty string rather than null, so a new action converts with an
            // empty script.
            this.Script = string.Empty;
        }

        [DataMember(Name = "Script", Order = 1, IsRequired = false)]
        public string Script
        {
            get
            {
                return this.script;
            }

            set
            {
                this.script = value;
                this.OnPropertyChanged("Script");
            }
        }

        /// <summary>
        /// Copies Identity, Method, Description, the deploy-exclusion flag and IsReadOnly by hand
        /// instead of using the base overload, then adds Script.
        /// </summary>
        public override DalsaTix.Core.Model.Forms.Events.FormAction ConvertToCoreModel()
        {
            DalsaTix.Core.Model.Forms.Events.JavaScriptAction rtnval = new DalsaTix.Core.Model.Forms.Events.JavaScriptAction();
            rtnval.Identity = this.Identity.ConvertToCoreModel();
            rtnval.Method = this.Method.ConvertToCoreModel();
            rtnval.Description = this.Description;
            rtnval.ExcludeFromVariablesDeployedForm = this.ExcludeFromVariablesDeployedForm;
            rtnval.IsReadOnly = this.IsReadOnly;

            // The core Languages collection is created only when the first language arrives. With
            // no SDK Languages, or an empty set, this method leaves the core collection unset.
            if (this.Languages != null)
            {
                foreach (DalsaTix.Core.Model.Forms.Events.EventLanguage l in this.Languages.ConvertToCoreModel())
                {
                    if (rtnval.Languages == null)
                    {
                        rtnval.Languages = new DalsaTix.Core.Model.Forms.Events.EventLanguageCollection();
                    }

                    rtnval.Languages.Add(l);
                }
            }

            rtnval.Script = this.Script;

            return rtnval;
        }

        /// <summary>
        /// Reads every field from the core object, including IsReadOnly and Method, into the
        /// existing Identity, Method and Languages objects. Those objects must already exist.
        /// </summary>
        public override void ConvertFromCoreModel(DalsaTix.Core.Model.Forms.Events.FormAction coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            // Uses "as", so the argument must be a core JavaScriptAction; otherwise realType is
            // null and the next dereference throws.
            DalsaTix.Core.Model.Forms.Events.JavaScriptAction realType = coreModelObject as DalsaTix.Core.Model.Forms.Events.JavaScriptAction;
            this.Languages.ConvertFromCoreModel(realType.Languages);
            this.Description = realType.Description;
            this.Identity.ConvertFromCoreModel(realType.Identity);
            this.Script = realType.Script;
            this.IsReadOnly = realType.IsReadOnly;
            this.Method.ConvertFromCoreModel(realType.Method);
            this.ExcludeFromVariablesDeployedForm = realType.ExcludeFromVariablesDeployedForm;
        }
    }

    #endregion // General Actions

    #region Fuzzy Actions

    /// <summary>
    /// Host name plus credentials for a fuzzy database, with ExtensionData keeping serialized
    /// members this contract does not know.
    /// </summary>
    [DataContract(Namespace = "http://www.galtarix.com/agility/services/sdk", Name = "FuzzyDatabaseHost")]
    public class FuzzyDatabaseHost : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Forms.Events.FuzzyDatabaseHost>
    {
        public FuzzyDatabaseHost()
        {
            // Starts with an empty Credentials and an empty host name, so a new host never has
            // null members.
            this.Credentials = new Credentials();
            this.HostName = string.Empty;
        }

        [DataMember(Name = "HostName", Order = 1, IsRequired = false)]
        public string HostName
        {
            get;
            set;
        }

        [DataMember(Name = "Credentials", Order = 2, IsRequired = false)]
        public Credentials Credentials
        {
            get;
            set;
        }

        /// <summary>
        /// This is done to maintain the backward compatibility. Since this DTO is now being used in the Classes whose DTO is being maintained in their own individual dlls, we need these extension properties to get them reflected in those too.
        /// Implement ExtensionData until we completely separate out these DTOs for each CPT
        /// </summary>
        public ExtensionDataObject ExtensionData
        {
            get;
            set;
        }

        public DalsaTix.Core.Model.Forms.Events.FuzzyDatabaseHost ConvertToCoreModel()
        {
            DalsaTix.Core.Model.Forms.Events.FuzzyDatabaseHost rtnval = new DalsaTix.Core.Model.Forms.Events.FuzzyDatabaseHost();
            rtnval.HostName = this.HostName;
            // A null Credentials is skipped, so the core object keeps whatever its own constructor
            // gave it.
            if (this.Credentials != null)
            {
                rtnval.Credentials = this.Credentials.ConvertToCoreModel();
            }

            return rtnval;
        }

        /// <summary>
        /// Host name is always overwritten.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Forms.Events.FuzzyDatabaseHost coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            this.HostName = coreModelObject.HostName;
            if (coreModelObject.Credentials != null)
            {
                // When the core object has credentials, the existing local Credentials instance is
                // reused, and created only when missing. When the core credentials are null, the
                // local ones are left unchanged, not cleared.
                if (this.Credentials == null)
                {
                    this.Credentials = new Credentials();
                }

                this.Credentials.ConvertFromCoreModel(coreModelObject.Credentials);
            }
        }

        /// <summary>
        /// Shallow copy: the clone and the original share one Credentials instance, so changing
        /// UserName through one is seen by the other.
        /// </summary>
        public FuzzyDatabaseHost Clone()
        {
            return (FuzzyDatabaseHost)this.MemberwiseClone();
        }
    }

    #endregion // Fuzzy Actions

    #region Refresh Actions

    /// <summary>
    /// Action that hides the action menu named by ActionMenuIdentity.
    /// </summary>
    [DataContract(Namespace = "http://www.galtarix.com/agility/services/sdk", Name = "HideActionMenuAction")]
    public class HideActionMenuAction : FormAction
    {
        private ActionMenuIdentity actionMenuIdentity;

        [DataMember(Name = "ActionMenuIdentity", Order = 0)]
        public ActionMenuIdentity ActionMenuIdentity
        {
            get
            {
                return this.actionMenuIdentity;
            }

            set
            {
                this.actionMenuIdentity = value;
                this.OnPropertyChanged("ActionMenuIdentity");
            }
        }

        /// <summary>
        /// Tags the inherited Identity with the HideActionMenuAction type; the Identity object
        /// itself is not created here.
        /// </summary>
        public HideActionMenuAction()
        {
            this.Identity.ActionType = (short)DalsaTix.Core.Model.Enumerations.FormActionType.HideActionMenuAction;
        }

        /// <summary>
        /// Fills the shared fields through the inherited overload that takes a core object, then
        /// converts the menu identity. ActionMenuIdentity must be set before calling, since it is
        /// dereferenced without a check.
        /// </summary>
        public override DalsaTix.Core.Model.Forms.Events.FormAction ConvertToCoreModel()
        {
            DalsaTix.Core.Model.Forms.Events.HideActionMenuAction rtnVal = new DalsaTix.Core.Model.Forms.Events.HideActionMenuAction();
            this.ConvertToCoreModel(rtnVal);
            rtnVal.ActionMenuIdentity = this.ActionMenuIdentity.ConvertToCoreModel();
            return rtnVal;
        }

        /// <summary>
        /// Base fields are read first, then a new ActionMenuIdentity is always built, replacing any
        /// previous one.
        /// </summary>
        public override void ConvertFromCoreModel(DalsaTix.Core.Model.Forms.Events.FormAction coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            base.ConvertFromCoreModel(coreModelObject);
            DalsaTix.Core.Model.Forms.Events.HideActionMenuAction realType = coreModelObject as DalsaTix.Core.Model.Forms.Events.HideActionMenuAction;
            // Runs even if the core menu identity is null, so what happens then depends on
            // ActionMenuIdentity.ConvertFromCoreModel.
            this.ActionMenuIdentity = new ActionMenuIdentity();
            this.ActionMenuIdentity.ConvertFromCoreModel(realType.ActionMenuIdentity);
        }
    }

    /// <summary>
    /// Mirror of HideActionMenuAction with the show action type. The same conversion order and the
    /// same non-null requirement on ActionMenuIdentity apply.
    /// </summary>
    [DataContract(Namespace = "http://www.galtarix.com/agility/services/sdk", Name = "ShowActionMenuAction")]
    public class ShowActionMenuAction : FormAction
    {
        private ActionMenuIdentity actionMenuIdentity;

        [DataMember(Name = "ActionMenuIdentity", Order = 0)]
        public ActionMenuIdentity ActionMenuIdentity
        {
            get
            {
                return this.actionMenuIdentity;
            }

            set
            {
                this.actionMenuIdentity = value;
                this.OnPropertyChanged("ActionMenuIdentity");
            }
        }

        public ShowActionMenuAction()
        {
            this.Identity.ActionType = (short)DalsaTix.Core.Model.Enumerations.FormActionType.ShowActionMenuAction;
        }

        public override DalsaTix.Core.Model.Forms.Events.FormAction ConvertToCoreModel()
        {
            // Same pattern as the hide action: shared fields come from the inherited overload, and
            // the menu identity is converted afterward.
            DalsaTix.Core.Model.Forms.Events.ShowActionMenuAction rtnVal = new DalsaTix.Core.Model.Forms.Events.ShowActionMenuAction();
            this.ConvertToCoreModel(rtnVal);
            rtnVal.ActionMenuIdentity = this.ActionMenuIdentity.ConvertToCoreModel();
            return rtnVal;
        }

        public override void ConvertFromCoreModel(DalsaTix.Core.Model.Forms.Events.FormAction coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            base.ConvertFromCoreModel(coreModelObject);
            // Uses "as", so the argument must be a core ShowActionMenuAction for the following
            // dereference to succeed.
            DalsaTix.Core.Model.Forms.Events.ShowActionMenuAction realType = coreModelObject as DalsaTix.Core.Model.Forms.Events.ShowActionMenuAction;
            this.ActionMenuIdentity = new ActionMenuIdentity();
            this.ActionMenuIdentity.ConvertFromCoreModel(realType.ActionMenuIdentity);
        }
    }

    #endregion // Refresh Actions

    #region Navigation Actions

    /// <summary>
    /// The Show Navigation Action Class
    /// </summary>
    [DataContract(Namespace = "http://www.galtarix.com/agility/services/sdk", Name = "ShowNavigationAction")]
    public class ShowNavigationAction : FormAction
    {
        /// <summary>
        /// Stored as a short and cast to the core MenuDirection enum in conversion. A round trip
        /// keeps the numeric value, for example 1 becomes MenuDirection 1 and then 1 again.
        /// </summary>
        private short menuDirection;
        /// <summary>
        /// Gets or sets Menu Direction
        /// </summary>
        [DataMember(Name = "MenuDirection", Order = 1, IsRequired = false)]
        public short MenuDirection
        {
            get
            {
                return menuDirection;
            }

            set
            {
                menuDirection = value;
                OnPropertyChanged("MenuDirection");
            }
        }

        private NavigationMenuIdentity navigationMenuIdentity;
        /// <summary>
        /// Gets or sets Navigation Menu Identity
        /// </summary>
        [DataMember(Name = "NavigationMenuIdentity", Order = 2, IsRequired = false)]
        public NavigationMenuIdentity NavigationMenuIdentity
        {
            get
            {
                return navigationMenuIdentity;
            }

            set
            {
                navigationMenuIdentity = value;
                OnPropertyChanged("NavigationMenuIdentity");
            }
        }

        private bool useSiteNavigation;
        /// <summary>
        /// Gets or sets a value indicating whether the use site navigation checkbox is used
        /// </summary>
        [DataMember(Name = "UseSiteNavigation", Order = 3, IsRequired = false)]
        public bool UseSiteNavigation
        {
            get
            {
                return useSiteNavigation;
            }

            set
            {
                useSiteNavigation = value;
                OnPropertyChanged("UseSiteNavigation");
            }
        }

        /// <summary>
        /// Also a short, cast to the core SiteNavigation enum in ConvertToCoreModel and back to
        /// short in ConvertFromCoreModel.
        /// </summary>
        private short siteNavigationToUse;
        /// <summary>
        /// Gets or sets the site navigation menu to use
        /// </summary>
        [DataMember(Name = "SiteNavigationToUse", Order = 4, IsRequired = false)]
        public short SiteNavigationToUse
        {
            get
            {
                return siteNavigationToUse;
            }

            set
            {
                siteNavigationToUse = value;
                OnPropertyChanged("SiteNavigationToUse");
            }
        }

        /// <summary>
        /// Defaults UseSiteNavigation to true.
        /// </summary>
        public ShowNavigationAction()
            : base()
        {
            this.UseSiteNavigation = true;
        }

        /// <summary>
        /// Copies Identity, Languages, Description and the navigation settings into this instance.
        /// </summary>
        public override void ConvertFromCoreModel(DalsaTix.Core.Model.Forms.Events.FormAction coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            // Explicit cast, so an argument that is not a core ShowNavigationAction throws
            // InvalidCastException instead of producing a null.
            DalsaTix.Core.Model.Forms.Events.ShowNavigationAction realType = (DalsaTix.Core.Model.Forms.Events.ShowNavigationAction)coreModelObject;
            this.Identity.ConvertFromCoreModel(realType.Identity);
            this.Languages.ConvertFromCoreModel(realType.Languages);
            this.Description = realType.Description;
            this.MenuDirection = (short)realType.MenuDirection;
            this.UseSiteNavigation = realType.UseSiteNavigation;
            // Unlike the scan action, a null core menu identity clears the local one, so the two
            // sides stay in step.
            if (realType.NavigationMenuIdentity == null)
            {
                this.NavigationMenuIdentity = null;
            }
            else
            {
                this.NavigationMenuIdentity = new NavigationMenuIdentity();
                this.NavigationMenuIdentity.ConvertFromCoreModel(realType.NavigationMenuIdentity);
            }

            this.SiteNavigationToUse = (short)realType.SiteNavigationToUse;
        }

        /// <summary>
        /// Builds the core object by hand from Identity, Description, the navigation settings and
        /// Languages. The menu identity is copied only when present.
        /// </summary>
        public override DalsaTix.Core.Model.Forms.Events.FormAction ConvertToCoreModel()
        {
            DalsaTix.Core.Model.Forms.Events.ShowNavigationAction rtnVal = new DalsaTix.Core.Model.Forms.Events.ShowNavigationAction();
            rtnVal.Identity = this.Identity.ConvertToCoreModel();
            rtnVal.Description = this.Description;
            // Direct numeric cast; a value with no named enum member still passes through
            // unchanged.
            rtnVal.MenuDirection = (DalsaTix.Core.Model.Enumerations.MenuDirection)this.MenuDirection;
            if (this.NavigationMenuIdentity != null)
            {
                rtnVal.NavigationMenuIdentity = this.NavigationMenuIdentity.ConvertToCoreModel();
            }

            rtnVal.UseSiteNavigation = this.UseSiteNavigation;

            if (this.Languages != null)
            {
                foreach (DalsaTix.Core.Model.Forms.Events.EventLanguage l in this.Languages.ConvertToCoreModel())
                {
                    if (rtnVal.Languages == null)
                    {
                        rtnVal.Languages = new DalsaTix.Core.Model.Forms.Events.EventLanguageCollection();
                    }

                    rtnVal.Languages.Add(l);
                }
            }

            // Same numeric cast into the SiteNavigation enum.
            rtnVal.SiteNavigationToUse = (SiteNavigation)this.SiteNavigationToUse;

            return rtnVal;
        }

        /// <summary>
        /// Hides any inherited Clone with "new", so the result is typed as ShowNavigationAction
        /// only when called through this type.
        /// </summary>
        public new ShowNavigationAction Clone()
        {
            // MemberwiseClone already copies the four fields. The reassignments below write the
            // same values back through the setters, so the clone raises a change notification for
            // each of them.
            ShowNavigationAction rtnVal = (ShowNavigationAction)this.MemberwiseClone();
            rtnVal.MenuDirection = this.MenuDirection;
            // The NavigationMenuIdentity reference is shared, not copied, between the original and
            // the clone.
            rtnVal.NavigationMenuIdentity = this.NavigationMenuIdentity;
            rtnVal.UseSiteNavigation = this.UseSiteNavigation;
            rtnVal.SiteNavigationToUse = this.SiteNavigationToUse;
            return rtnVal;
        }
    }

    #endregion // Navigation Actions

    #region Content Actions
    /// <summary>
    /// Action with no settings of its own.
    /// </summary>
    [DataContract(Namespace = "http://www.galtarix.com/agility/services/sdk", Name = "RefreshPageRenditionAction")]
    public class RefreshPageRenditionAction : FormAction
    {
        /// <summary>
        /// Copies Identity, Method, Description, the deploy-exclusion flag and the languages into a
        /// new core object. Languages are handled with the same lazy collection creation as the
        /// other actions.
        /// </summary>
        public override DalsaTix.Core.Model.Forms.Events.FormAction ConvertToCoreModel()
        {
            DalsaTix.Core.Model.Forms.Events.RefreshPageRenditionAction rtnVal = new DalsaTix.Core.Model.Forms.Events.RefreshPageRenditionAction();
            rtnVal.Identity = this.Identity.ConvertToCoreModel();
            rtnVal.Method = this.Method.ConvertToCoreModel();
            rtnVal.Description = this.Description;
            rtnVal.ExcludeFromVariablesDeployedForm = this.ExcludeFromVariablesDeployedForm;
            if (this.Languages != null)
            {
                foreach (DalsaTix.Core.Model.Forms.Events.EventLanguage l in this.Languages.ConvertToCoreModel())
                {
                    if (rtnVal.Languages == null)
                    {
                        rtnVal.Languages = new DalsaTix.Core.Model.Forms.Events.EventLanguageCollection();
                    }

                    rtnVal.Languages.Add(l);
                }
            }

            return rtnVal;
        }

        /// <summary>
        /// The exact reverse of ConvertToCoreModel, writing into the existing Identity, Method and
        /// Languages objects.
        /// </summary>
        public override void ConvertFromCoreModel(DalsaTix.Core.Model.Forms.Events.FormAction coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            // Uses "as", so the argument must be a core RefreshPageRenditionAction.
            DalsaTix.Core.Model.Forms.Events.RefreshPageRenditionAction realType = coreModelObject as DalsaTix.Core.Model.Forms.Events.RefreshPageRenditionAction;
            this.Identity.ConvertFromCoreModel(realType.Identity);
            this.Method.ConvertFromCoreModel(realType.Method);
            this.Description = realType.Description;
            this.ExcludeFromVariablesDeployedForm = realType.ExcludeFromVariablesDeployedForm;
            this.Languages.ConvertFromCoreModel(realType.Languages);
        }
    }
    #endregion // Content Action

    #region Dax Search
    /// <summary>
    /// Action DTO for searching a DAX entity.
    /// </summary>
    [DataContract(Namespace = "http://www.galtarix.com/agility/services/sdk", Name = "SearchDaxEntityAction")]
    public class SearchDaxEntityAction : FormAction
    {
        /// <summary>
        /// Copies Identity, Method, Description and the languages into a new core
        /// SearchDaxEntityAction.
        /// </summary>
        public override DalsaTix.Core.Model.Forms.Events.FormAction ConvertToCoreModel()
        {
            DalsaTix.Core.Model.Forms.Events.SearchDaxEntityAction rtnVal = new DalsaTix.Core.Model.Forms.Events.SearchDaxEntityAction();
            rtnVal.Identity = this.Identity.ConvertToCoreModel();
            rtnVal.Method = this.Method.ConvertToCoreModel();
            rtnVal.Description = this.Description;

            if (this.Languages != null)
            {
                foreach (DalsaTix.Core.Model.Forms.Events.EventLanguage l in this.Languages.ConvertToCoreModel())
                {
                    if (rtnVal.Languages == null)
                    {
                        rtnVal.Languages = new DalsaTix.Core.Model.Forms.Events.EventLanguageCollection();
                    }

                    rtnVal.Languages.Add(l);
                }
            }

            return rtnVal;
        }

        /// <summary>
        /// Reads only members declared on FormAction, so it works from the base type without
        /// casting.
        /// </summary>
        public override void ConvertFromCoreModel(DalsaTix.Core.Model.Forms.Events.FormAction coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            // Identity, Method and Languages are filled in place and must already exist on this
            // instance.
            this.Identity.ConvertFromCoreModel(coreModelObject.Identity);
            this.Method.ConvertFromCoreModel(coreModelObject.Method);
            this.Description = coreModelObject.Description;
            this.Languages.ConvertFromCoreModel(coreModelObject.Languages);
        }
    }
    #endregion // Dax
}
