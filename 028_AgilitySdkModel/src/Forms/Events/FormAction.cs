/*
 * Defines the serializable form action used on the SDK side and converts it to and from the core
 * model's action type. FormAction holds an identity, a method, a description, language and
 * firing-condition collections and several flags. Each property setter stores its value and then
 * raises PropertyChanged through OnPropertyChanged. ConvertToCoreModel builds or fills a core
 * action: flags are copied directly, nested objects go through their own converters, and
 * conditions are rebuilt field by field with numeric enum casts. ConvertFromCoreModel runs the
 * reverse path into the existing nested objects, FormActionFactory maps a numeric action type to a
 * derived action, and EventInput carries one named input with its own two-way conversion.
 */
using System.ComponentModel;
using System.Runtime.Serialization;
using Agility.Common.Validation;
using Agility.Sdk.Model.DotNet;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using System.Xml.Serialization;

namespace Agility.Sdk.Model.Forms.Events
{
    // The XmlInclude list and the matching KnownType list name derived action types. This lets
    // XmlSerializer and DataContractSerializer write and read any of them wherever a member is
    // declared as FormAction. A derived action missing from one list cannot pass through a
    // FormAction-typed member with that serializer unless it is made known some other way.
    [XmlInclude(typeof(DotNetAction))]
    [XmlInclude(typeof(DisplayRuleAction))]
    [XmlInclude(typeof(SamePageAction))]
    [XmlInclude(typeof(RedirectAction))]
    [XmlInclude(typeof(DBQueryAction))]
    [XmlInclude(typeof(WebServiceAction))]
    [XmlInclude(typeof(RestfulServiceAction))]
    [XmlInclude(typeof(ClearAction))]
    [XmlInclude(typeof(CloseAction))]
    [XmlInclude(typeof(BusinessRuleAction))]
    [XmlInclude(typeof(CustomServiceAction))]
    [XmlInclude(typeof(AddTableRowAction))]
    [XmlInclude(typeof(UpdateTableRowAction))]
    [XmlInclude(typeof(ClearSelectionAction))]
    [XmlInclude(typeof(ResetFormVariableAction))]
    [XmlInclude(typeof(SetFocusAction))]
    [XmlInclude(typeof(FileUploadAction))]
    [XmlInclude(typeof(DisplayRuleAction))]
    [XmlInclude(typeof(CalculationRuleAction))]
    [XmlInclude(typeof(CreateEntityInstanceAction))]
    [XmlInclude(typeof(SetEntityAttributesAction))]
    [XmlInclude(typeof(GetEntityAttributesAction))]
    [XmlInclude(typeof(FindEntityAction))]
    [XmlInclude(typeof(BeginConditionAction))]
    [XmlInclude(typeof(EndConditionAction))]
    [XmlInclude(typeof(SetLanguageFromJobAction))]
    [XmlInclude(typeof(SearchDaxEntityAction))]
    [XmlInclude(typeof(FuzzySearchAction))]
    [XmlInclude(typeof(AlternativeExtractionSearchAction))]
    [XmlInclude(typeof(JavaScriptAction))]
    [XmlInclude(typeof(KapowAction))]
    [XmlInclude(typeof(ChangeStackOrderAction))]
    [XmlInclude(typeof(ShowActionMenuAction))]
    [XmlInclude(typeof(HideActionMenuAction))]
    [XmlInclude(typeof(ShowNavigationAction))]
    [XmlInclude(typeof(DeleteTableRowAction))]
    [XmlInclude(typeof(RefreshPageRenditionAction))]
    [XmlInclude(typeof(SetDeviceAction))]
    [XmlInclude(typeof(MFPScanAction))]
    [XmlInclude(typeof(MFPScanSettingsAction))]
    [XmlInclude(typeof(MFPPrintAction))]
    [XmlInclude(typeof(WebCaptureAction))]
    [XmlInclude(typeof(RefreshCaptureFormAction))]
    [XmlInclude(typeof(CompositeAction))]
    [XmlInclude(typeof(UpdateControlAction))]
    [XmlInclude(typeof(UpdateControlPropertiesAction))]
    [XmlInclude(typeof(MessageBoxAction))]
    [XmlInclude(typeof(ElseConditionAction))]
    [XmlInclude(typeof(ApplyValidationAction))]
    [XmlInclude(typeof(FormVariantAction))]
    [XmlInclude(typeof(CaptureClientAction))]
    [XmlInclude(typeof(GenerativeAIAction))]
    [KnownType(typeof(DotNetAction))]
    [KnownType(typeof(DisplayRuleAction))]
    [KnownType(typeof(SamePageAction))]
    [KnownType(typeof(RedirectAction))]
    [KnownType(typeof(DBQueryAction))]
    [KnownType(typeof(WebServiceAction))]
    [KnownType(typeof(RestfulServiceAction))]
    [KnownType(typeof(ClearAction))]
    [KnownType(typeof(CloseAction))]
    [KnownType(typeof(BusinessRuleAction))]
    [KnownType(typeof(CustomServiceAction))]
    [KnownType(typeof(AddTableRowAction))]
    [KnownType(typeof(UpdateTableRowAction))]
    [KnownType(typeof(ClearSelectionAction))]
    [KnownType(typeof(ResetFormVariableAction))]
    [KnownType(typeof(SetFocusAction))]
    [KnownType(typeof(FileUploadAction))]
    [KnownType(typeof(DisplayRuleAction))]
    [KnownType(typeof(CalculationRuleAction))]
    [KnownType(typeof(CreateEntityInstanceAction))]
    [KnownType(typeof(SetEntityAttributesAction))]
    [KnownType(typeof(GetEntityAttributesAction))]
    [KnownType(typeof(FindEntityAction))]
    [KnownType(typeof(BeginConditionAction))]
    [KnownType(typeof(EndConditionAction))]
    [KnownType(typeof(SetLanguageFromJobAction))]
    [KnownType(typeof(SearchDaxEntityAction))]
    [KnownType(typeof(FuzzySearchAction))]
    [KnownType(typeof(AlternativeExtractionSearchAction))]
    [KnownType(typeof(JavaScriptAction))]
    [KnownType(typeof(KapowAction))]
    [KnownType(typeof(ChangeStackOrderAction))]
    [KnownType(typeof(ShowActionMenuAction))]
    [KnownType(typeof(HideActionMenuAction))]
    [KnownType(typeof(ShowNavigationAction))]
    [KnownType(typeof(DeleteTableRowAction))]
    [KnownType(typeof(RefreshPageRenditionAction))]
    [KnownType(typeof(SetDeviceAction))]
    [KnownType(typeof(MFPScanAction))]
    [KnownType(typeof(MFPScanSettingsAction))]
    [KnownType(typeof(MFPPrintAction))]
    [KnownType(typeof(WebCaptureAction))]
    [KnownType(typeof(RefreshCaptureFormAction))]
    [KnownType(typeof(CompositeAction))]
    [KnownType(typeof(UpdateControlAction))]
    [KnownType(typeof(UpdateControlPropertiesAction))]
    [KnownType(typeof(MessageBoxAction))]
    [KnownType(typeof(ElseConditionAction))]
    [KnownType(typeof(ApplyValidationAction))]
    [KnownType(typeof(FormVariantAction))]
    [KnownType(typeof(CaptureClientAction))]
    [KnownType(typeof(GenerativeAIAction))]
    [DataContractAttribute( Name = "FormAction",Namespace = "http://www.galtarix.com/agility/services/sdk" )]
    public class FormAction : IExtensibleDataObject, INotifyPropertyChanged, ICoreModelConvertible<DalsaTix.Core.Model.Forms.Events.FormAction>
    {
        // Backing fields for the properties below. Identity and Method are dereferenced without
        // null checks during conversion, so those fields are expected to hold objects; the
        // constructor supplies them.
        private FormActionIdentity identity;
        private Method method;
        private string description;
        private EventLanguageCollection languages;
        private ConditionCollection firingCondition;
        private bool singleActionBatch;
        private bool isReadOnly;
        private bool isCapture;
        private bool returnOutputsWithoutProcessing ;
        private bool excludeFromVariablesDeployedForm;

        // Starts with an empty delegate, so the event is non-null even when nothing has
        // subscribed.
        public event PropertyChangedEventHandler PropertyChanged = delegate { };

        // Assigns through the properties rather than the fields, so each line raises
        // PropertyChanged, though only the empty delegate can be attached at this point.
        // ExcludeFromVariablesDeployedForm is not assigned and keeps the default false.
        public FormAction()
        {
            this.Languages = new EventLanguageCollection();
            this.Method = new Method();
            this.Identity = new FormActionIdentity();
            this.FiringCondition = new ConditionCollection();
            this.SingleActionBatch = false;
            this.IsReadOnly = false;
            this.IsCapture = false;
            this.ReturnOutputsWithoutProcessing = false;
        }

        // The Order values 3 to 12 fix the element sequence that DataContractSerializer writes and
        // expects. IsRequired=false lets a message omit a member; the backing field then stays at
        // its default, because that serializer does not run the constructor.
        [DataMember( Name="Identity",Order=3,IsRequired=false)]
        public FormActionIdentity Identity
        {
            get { return this.identity; }
            set
            {
                this.identity = value;
                // Raised on every assignment, even when the new value equals the old one.
                this.OnPropertyChanged("Identity");
            }
        }

        [DataMember(Name = "Method", Order = 4, IsRequired = false)]
        public Method Method
        {
            get { return this.method; }
            set
            {
                this.method = value;
                this.OnPropertyChanged("Method");
            }
        }

        [DataMember(Name = "Description", Order = 5, IsRequired = false)]
        public string Description
        {
            get { return this.description; }
            set
            {
                this.description = value;
                this.OnPropertyChanged("Description");
            }
        }
        [DataMember( Name="Languages",Order=6,IsRequired=false)]
        public EventLanguageCollection Languages
        {
            get { return this.languages; }
            set
            {
                this.languages = value;
                this.OnPropertyChanged("Languages");
            }
        }

        // Conditions that gate the action. During conversion each entry is rebuilt as a new
        // condition object of the target side rather than converted through the collection.
        [DataMember( Name="FiringCondition",Order=7,IsRequired=false)]
        public ConditionCollection FiringCondition
        {
            get { return this.firingCondition; }
            set
            {
                this.firingCondition = value;
                this.OnPropertyChanged("FiringCondition");
            }
        }

        [DataMember( Name="SingleActionBatch",Order=8,IsRequired=false)]
        public bool SingleActionBatch
        {
            get { return this.singleActionBatch; }
            set { this.singleActionBatch = value; this.OnPropertyChanged("SingleActionBatch"); }
        }

        [DataMember( Name="IsReadOnly",Order=9,IsRequired=false)]
        public bool IsReadOnly
        {
            get { return this.isReadOnly; }
            set { this.isReadOnly = value; this.OnPropertyChanged("IsReadOnly"); }
        }

        [DataMember( Name="IsCapture",Order=10,IsRequired=false)]
        public bool IsCapture
        {
            get { return this.isCapture; }
            set { this.isCapture = value; this.OnPropertyChanged("IsCapture"); }
        }

        [DataMember(Name = "ReturnOutputsWithoutProcessing", Order = 11, IsRequired = false)]
        public bool ReturnOutputsWithoutProcessing
        {
            get { return this.returnOutputsWithoutProcessing; }
            set { this.returnOutputsWithoutProcessing = value; this.OnPropertyChanged("ReturnOutputsWithoutProcessing"); }
        }

        [DataMember( Name="ExcludeFromVariablesDeployedForm",Order=12,IsRequired=false)]
        public bool ExcludeFromVariablesDeployedForm
        {
            get { return this.excludeFromVariablesDeployedForm; }
            set { this.excludeFromVariablesDeployedForm = value; this.OnPropertyChanged("ExcludeFromVariablesDeployedForm"); }
        }

        // Holds elements from a received message that match no data member, so
        // DataContractSerializer can write them back out when this object is serialized again.
        public ExtensionDataObject ExtensionData { get; set; }

        #region Core Model Conversions

        // Builds a new core action from this one. Identity and Method go through their own
        // ConvertToCoreModel and must be non-null, and scalar values are copied. FiringCondition
        // is always replaced by a new core collection, so the result has a non-null condition list
        // even when this one is null or empty. RedirectAction overrides this method to produce its
        // own core type.
        public virtual DalsaTix.Core.Model.Forms.Events.FormAction ConvertToCoreModel()
        {
            DalsaTix.Core.Model.Forms.Events.FormAction returnValue = new DalsaTix.Core.Model.Forms.Events.FormAction();
            returnValue.Identity = this.Identity.ConvertToCoreModel();
            returnValue.Method = this.Method.ConvertToCoreModel();
            returnValue.Description = this.Description;
            returnValue.SingleActionBatch = this.SingleActionBatch;
            returnValue.IsReadOnly = this.IsReadOnly;
            returnValue.IsCapture = this.IsCapture;
            returnValue.ReturnOutputsWithoutProcessing = this.ReturnOutputsWithoutProcessing;
            returnValue.ExcludeFromVariablesDeployedForm = this.ExcludeFromVariablesDeployedForm;
            returnValue.FiringCondition = new DalsaTix.Core.Model.Forms.ConditionCollection();
            // Each condition is copied field by field. ControlType, FieldType and Source are short
            // values cast to core enumerations, which keeps the number without checking it against
            // the enum members. For example, a ControlType of 7 becomes core SourceControlType
            // value 7 whether or not a member has that value.
            if (FiringCondition != null && FiringCondition.Count > 0)
            {
                foreach (Condition condition in FiringCondition)
                {
                    returnValue.FiringCondition.Add(
                        new DalsaTix.Core.Model.Forms.Condition
                        {
                            ControlType = (DalsaTix.Core.Model.Enumerations.SourceControlType)condition.ControlType,
                            EndParenthesis = condition.EndParenthesis,
                            FieldType = (DalsaTix.Core.Model.Enumerations.SourceDataType)condition.FieldType,
                            Id = condition.Id,
                            LogicalOperator = condition.LogicalOperator,
                            Operator = condition.Operator,
                            Source = (DalsaTix.Core.Model.Enumerations.ValueSource)condition.Source,
                            StartParenthesis = condition.StartParenthesis,
                            Value = condition.Value,
                        });
                }
            }
            // The core Languages collection is created only when the converted sequence yields at
            // least one item. For an empty sequence, the core object's Languages is left as its
            // constructor set it.
            if (this.Languages != null)
            {
                foreach (var @event in this.Languages.ConvertToCoreModel())
                {
                    if (returnValue.Languages == null)
                    {
                        returnValue.Languages = new DalsaTix.Core.Model.Forms.Events.EventLanguageCollection();
                    }
                    returnValue.Languages.Add(@event);
                }
            }
            return returnValue;
        }

        // Fills an existing core action instead of creating one, writes the same values as the
        // parameterless overload, and returns the same instance. The argument must be non-null.
        // FiringCondition on the target is replaced, but language items are appended to whatever
        // collection the target already holds, so a target that already has languages ends up with
        // both sets.
        public DalsaTix.Core.Model.Forms.Events.FormAction ConvertToCoreModel(DalsaTix.Core.Model.Forms.Events.FormAction coreFormAction)
        {
            ArgumentValidator.ValidateForNotNull("coreFormControl", coreFormAction);

            coreFormAction.Identity = this.Identity.ConvertToCoreModel();
            coreFormAction.Method = this.Method.ConvertToCoreModel();
            coreFormAction.Description = this.Description;
            coreFormAction.SingleActionBatch = this.SingleActionBatch;
            coreFormAction.IsReadOnly = this.IsReadOnly;
            coreFormAction.IsCapture = this.IsCapture;
            coreFormAction.ReturnOutputsWithoutProcessing = this.ReturnOutputsWithoutProcessing;
            coreFormAction.ExcludeFromVariablesDeployedForm = this.ExcludeFromVariablesDeployedForm;
            coreFormAction.FiringCondition = new DalsaTix.Core.Model.Forms.ConditionCollection();
            if (FiringCondition != null && FiringCondition.Count > 0)
            {
                foreach (Condition condition in FiringCondition)
                {
                    coreFormAction.FiringCondition.Add(
                        new DalsaTix.Core.Model.Forms.Condition
                        {
                            ControlType = (DalsaTix.Core.Model.Enumerations.SourceControlType)condition.ControlType,
                            EndParenthesis = condition.EndParenthesis,
                            FieldType = (DalsaTix.Core.Model.Enumerations.SourceDataType)condition.FieldType,
                            Id = condition.Id,
                            LogicalOperator = condition.LogicalOperator,
                            Operator = condition.Operator,
                            Source = (DalsaTix.Core.Model.Enumerations.ValueSource)condition.Source,
                            StartParenthesis = condition.StartParenthesis,
                            Value = condition.Value,
                        });
                }
            }
            if (this.Languages != null)
            {
                foreach (var @event in this.Languages.ConvertToCoreModel())
                {
                    if (coreFormAction.Languages == null)
                    {
                        coreFormAction.Languages = new DalsaTix.Core.Model.Forms.Events.EventLanguageCollection();
                    }

                    coreFormAction.Languages.Add(@event);
                }
            }
            return coreFormAction;
        }

        // Overwrites this action from a core action, which must be non-null. Identity, Method and
        // Languages are not replaced: their existing objects convert the core values in place, so
        // all three must be non-null beforehand. FiringCondition becomes a new collection built
        // from the core conditions, with the enumerations cast back to short. Each property
        // assignment raises PropertyChanged.
        public virtual void ConvertFromCoreModel(DalsaTix.Core.Model.Forms.Events.FormAction coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            this.Identity.ConvertFromCoreModel(coreModelObject.Identity);
            this.Method.ConvertFromCoreModel(coreModelObject.Method);
            this.Description = coreModelObject.Description;
            this.Languages.ConvertFromCoreModel(coreModelObject.Languages);
            this.SingleActionBatch = coreModelObject.SingleActionBatch;
            this.IsReadOnly = coreModelObject.IsReadOnly;
            this.IsCapture = coreModelObject.IsCapture;
            this.ReturnOutputsWithoutProcessing = coreModelObject.ReturnOutputsWithoutProcessing;
            this.ExcludeFromVariablesDeployedForm = coreModelObject.ExcludeFromVariablesDeployedForm;
            // A null or empty core condition list leaves an empty, non-null collection here.
            this.FiringCondition = new ConditionCollection();
            if (coreModelObject.FiringCondition != null && coreModelObject.FiringCondition.Count > 0)
            {
                foreach (DalsaTix.Core.Model.Forms.Condition condition in coreModelObject.FiringCondition)
                {
                    this.FiringCondition.Add(
                        new Condition
                        {
                            ControlType = (short)condition.ControlType,
                            EndParenthesis = condition.EndParenthesis,
                            FieldType = (short)condition.FieldType,
                            Id = condition.Id,
                            LogicalOperator = condition.LogicalOperator,
                            Operator = condition.Operator,
                            Source = (short)condition.Source,
                            StartParenthesis = condition.StartParenthesis,
                            Value = condition.Value
                        }
                        );
                }
            }
        }

        #endregion
        // Copies the event into a local before the null check, so a handler removed on another
        // thread between the check and the call cannot leave a null delegate to invoke. Callers
        // pass the property name as a string literal, so renaming a property means updating that
        // literal too.
        protected void OnPropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler handler = this.PropertyChanged;
            if (handler != null)
            {
                PropertyChangedEventArgs e = new PropertyChangedEventArgs(propertyName);
                handler(this, e);
            }
        }
    }

    /// <summary>
    /// Class for a collection of FormAction entities.
    /// Inherits from <code>BaseCollection&lt;FormAction,DalsaTix.Core.Model.Forms.Events.FormAction&gt;</code>.
    /// </summary>
    [CollectionDataContractAttribute( Name="FormActionCollection",Namespace="http://www.galtarix.com/agility/services/sdk")]
    public class FormActionCollection : BaseCollection<FormAction, DalsaTix.Core.Model.Forms.Events.FormAction>
    {
    }

    /// <summary>
    /// Maps a numeric action type to a new, default-constructed derived action.
    /// </summary>
    [DataContractAttribute(Name = "FormActionFactory", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public static class FormActionFactory
    {
        /// <summary>
        /// Compares the argument with core FormActionType members cast to short, so callers pass
        /// the enum's numeric value. For example, passing (short)FormActionType.Redirect returns a
        /// new RedirectAction. Only the eleven listed types are mapped; any other number reaches
        /// the default branch and the method returns null, so callers must check the result.
        /// </summary>
        public static FormAction CreateFormEvent(short formEventType)
        {
            FormAction formEvent = null;

            switch (formEventType)
            {
                case (short)DalsaTix.Core.Model.Enumerations.FormActionType.DBQuery:
                    formEvent = new DBQueryAction();
                    break;
                case (short)DalsaTix.Core.Model.Enumerations.FormActionType.DisplayRule:
                    formEvent = new DisplayRuleAction();
                    break;
                case (short)DalsaTix.Core.Model.Enumerations.FormActionType.DotNet:
                    formEvent = new DotNetAction();
                    break;
                case (short)DalsaTix.Core.Model.Enumerations.FormActionType.Redirect:
                    formEvent = new RedirectAction();
                    break;
                case (short)DalsaTix.Core.Model.Enumerations.FormActionType.SamePage:
                    formEvent = new SamePageAction();
                    break;
                case (short)DalsaTix.Core.Model.Enumerations.FormActionType.WebService:
                    formEvent = new WebServiceAction();
                    break;
                case (short)DalsaTix.Core.Model.Enumerations.FormActionType.Clear:
                    formEvent = new ClearAction();
                    break;
                case (short)DalsaTix.Core.Model.Enumerations.FormActionType.Close:
                    formEvent = new CloseAction();
                    break;
                case (short)DalsaTix.Core.Model.Enumerations.FormActionType.BusinessRule:
                    formEvent = new BusinessRuleAction();
                    break;
                case (short)DalsaTix.Core.Model.Enumerations.FormActionType.RESTfulService:
                    formEvent = new RestfulServiceAction();
                    break;
                case (short)DalsaTix.Core.Model.Enumerations.FormActionType.UpdateControlAction:
                    formEvent = new UpdateControlAction();
                    break;
                default:
                    break;
            }

            return formEvent;
        }
    }
    /// <summary>
    /// Describes one input of an event: its data, name, source, selection mode, nullability and
    /// text-box field type, with conversion to and from the core EventInput. Unlike FormAction, it
    /// does not implement INotifyPropertyChanged and raises no notifications.
    /// </summary>
    [DataContractAttribute( Name="EventInput",Namespace="http://www.galtarix.com/agility/services/sdk")]
    public class EventInput : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Forms.Events.EventInput>
    {
        public EventInput()
        {
        }

        /// <summary>
        /// Storage behind ExtensionData, holding message elements that match no data member so
        /// DataContractSerializer can round-trip them.
        /// </summary>
        private ExtensionDataObject extensionDataObjectvalue;

        public ExtensionDataObject ExtensionData
        {
            get
            {
                return extensionDataObjectvalue;
            }
            set
            {
                extensionDataObjectvalue = value;
            }
        }
        /// <summary>
        /// Typed as object, so it can hold any value. Its setter compares by reference, which means
        /// two separately boxed equal values count as different.
        /// </summary>
        object inputData;
        private string name;
        private short source;
        private short textBoxControlFieldType;
        private short selectionMode;
        private bool isNullable;

        [DataMember( Name="InputData",Order=1,IsRequired=false)]
        public object InputData
        {
            get
            {
                return inputData;
            }
            set
            {
                // The equality checks in these setters only skip assigning a value that is already
                // stored; nothing else depends on them.
                if (this.inputData != value)
                {
                    inputData = value;
                }
            }
        }

        [DataMember( Name="Name",Order=2,IsRequired=false)]
        public string Name
        {
            get
            {
                return name;
            }
            set
            {
                if (this.name != value)
                {
                    name = value;
                }
            }
        }

        [DataMember( Name="Source",Order=3,IsRequired=false)]
        public short Source
        {
            get
            {
                return source;
            }
            set
            {
                if (this.source != value)
                {
                    source = value;
                }
            }
        }
        [DataMember( Name="SelectionMode",Order=4,IsRequired=false)]
        public short SelectionMode
        {
            get
            {
                return selectionMode;
            }
            set
            {
                if (this.selectionMode != value)
                {
                    selectionMode = value;
                }
            }
        }
        [DataMember( Name="IsNullable",Order=5,IsRequired=false)]
        public bool IsNullable
        {
            get
            {
                return isNullable;
            }
            set
            {
                if (this.isNullable != value)
                {
                    isNullable = value;
                }
            }
        }
        [DataMember( Name="TextBoxControlFieldType",Order=6,IsRequired=false)]
        public short TextBoxControlFieldType
        {
            get
            {
                return textBoxControlFieldType;
            }
            set
            {
                textBoxControlFieldType = value;
            }
        }

        #region Core Model Conversions

        /// <summary>
        /// Builds a new core input. The short fields are cast to core enumerations without range
        /// checks, so a Source of 2 becomes the core ParameterSource with numeric value 2.
        /// InputData is assigned by reference, so if it holds a reference type, both objects share
        /// the same instance.
        /// </summary>
        public DalsaTix.Core.Model.Forms.Events.EventInput ConvertToCoreModel()
        {
            DalsaTix.Core.Model.Forms.Events.EventInput returnValue = new DalsaTix.Core.Model.Forms.Events.EventInput();

            returnValue.InputData = InputData;
            returnValue.Name = Name;
            returnValue.Source = (DalsaTix.Core.Model.Enumerations.ParameterSource)Source;
            returnValue.SelectionMode = (DalsaTix.Core.Model.Enumerations.SelectionMode)SelectionMode;
            returnValue.IsNullable = IsNullable;
            returnValue.TextBoxControlFieldType = (DalsaTix.Core.Model.Enumerations.FieldTypesTextBox)TextBoxControlFieldType;

            return returnValue;
        }

        /// <summary>
        /// Reverse of ConvertToCoreModel. The argument must be non-null, and each enumeration is
        /// cast back to its short number.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Forms.Events.EventInput coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            this.InputData = coreModelObject.InputData;
            this.Name = coreModelObject.Name;
            this.Source = (short)coreModelObject.Source;
            this.SelectionMode = (short)coreModelObject.SelectionMode;
            this.IsNullable = coreModelObject.IsNullable;
            this.TextBoxControlFieldType = (short)coreModelObject.TextBoxControlFieldType;
        }

        #endregion
    }
}
