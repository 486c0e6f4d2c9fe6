/*
 * Holds one term of an activity's precondition chain: its position, opening and closing bracket
 * text, the event it refers to, an operator with a literal value or a variable, the logical
 * operator that links it to the next term, and a document container. Every setter raises
 * PropertyChanged. The two conversion methods copy the same nine members to and from the core
 * model's precondition, in DataMember order. Identity members are converted only when they are
 * non-null, while the strings and the position are copied as they are, null included.
 */
using System.ComponentModel;
using System.Runtime.Serialization;
using Agility.Sdk.Model.DocumentContainer;
using Agility.Sdk.Model.Events;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using Agility.Sdk.Model.Variables;

namespace Agility.Sdk.Model.Nodes
{
    /// <summary>
    /// This class is used to support an activity precondition.
    /// </summary>
    [DataContract(Name = "ActivityPrecondition", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class ActivityPrecondition : ICoreModelConvertible<DalsaTix.Core.Model.Nodes.ActivityPrecondition>
    {
        #region Member variables 
        /// <summary>
        /// Backing field for ExtensionData; it is not a DataMember and neither conversion copies
        /// it.
        /// </summary>
        private ExtensionDataObject extensionDataObjectvalue;
        private string logOperator;
        private string closeBrackets;
        private VariableIdentity variable;
        private string literalValue;
        private string privateOperator;
        private EventIdentity privateEvent;
        /// <summary>
        /// The bracket, operator and literal strings are free text. Nothing here checks their
        /// content, so any value, such as an unbalanced "((", passes through both conversions
        /// unchanged.
        /// </summary>
        private string openBrackets;
        /// <summary>
        /// Starts at 0. No range or uniqueness check is made here, so two terms with the same
        /// position are both kept and copied.
        /// </summary>
        private int position;
        private DocumentContainerIdentity documentContainerIdentity;
        #endregion

        #region Methods

        /// <summary>
        /// Default constructor.
        /// </summary>
        public ActivityPrecondition()
        {
        }
        #endregion

        #region INotifyPropertyChanged Members
        /// <summary>
        /// Occurs when a  property value changes.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        #endregion

        #region Properties

        /// <summary>
        /// The position in the pre-condition chain
        /// </summary>
        [DataMember(Name = "Position", Order = 1, IsRequired = false)]
        public int Position
        {
            get { return position; }
            // Raises PropertyChanged on every assignment, even when the value does not change;
            // every other setter here behaves the same way.
            set { position = value; OnPropertyChanged("Position"); }
        }

        /// <summary>
        /// The open brackets
        /// </summary>
        [DataMember(Name = "OpenBrackets", Order = 2, IsRequired = false)]
        public string OpenBrackets
        {
            get { return openBrackets; }
            set { openBrackets = value; OnPropertyChanged("OpenBrackets"); }
        }

        /// <summary>
        /// The event upon which this condition will fire
        /// </summary>
        [DataMember(Name = "Event", Order = 3, IsRequired = false)]
        public EventIdentity Event
        {
            get { return privateEvent; }
            set { privateEvent = value; OnPropertyChanged("Event"); }
        }

        /// <summary>
        /// The operator
        /// </summary>
        [DataMember(Name = "Operator", Order = 4, IsRequired = false)]
        public string Operator
        {
            get { return privateOperator; }
            set { privateOperator = value; OnPropertyChanged("Operator"); }
        }

        /// <summary>
        /// The literal value
        /// </summary>
        [DataMember(Name = "LiteralValue", Order = 5, IsRequired = false)]
        public string LiteralValue
        {
            get { return literalValue; }
            set { literalValue = value; OnPropertyChanged("LiteralValue"); }
        }

        /// <summary>
        /// The variable (if any) used for comparison
        /// </summary>
        [DataMember(Name = "Variable", Order = 6, IsRequired = false)]        
        public VariableIdentity Variable
        {
            get { return variable; }
            // Null is allowed. ConvertToCoreModel then leaves the core Variable as the new core
            // object has it.
            set { variable = value; OnPropertyChanged("Variable"); }
        }

        /// <summary>
        /// The close brackets
        /// </summary>
        [DataMember(Name = "CloseBrackets", Order = 7, IsRequired = false)]        
        public string CloseBrackets
        {
            get { return closeBrackets; }
            set { closeBrackets = value; OnPropertyChanged("CloseBrackets"); }
        }

        /// <summary>
        /// If there are more preconditions this property will be a string
        /// of either 'And' or 'Or'.
        /// </summary>
        [DataMember(Name = "LogOperator", Order = 8, IsRequired = false)]
        public string LogOperator
        {
            get { return logOperator; }
            set { logOperator = value; OnPropertyChanged("LogOperator"); }
        }

        /// <summary>
        /// The document container to use
        /// </summary>
        [DataMember(Name = "DocumentContainerIdentity", Order = 9, IsRequired = false)]
        public DocumentContainerIdentity DocumentContainerIdentity
        {
            get { return documentContainerIdentity; }
            set { documentContainerIdentity = value; OnPropertyChanged("DocumentContainerIdentity"); }
        }

        /// <summary>
        /// Gets or sets the extension data.
        /// </summary>
        /// <value>
        /// The extension data.
        /// </value>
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

        #endregion

        #region ICoreModelConvertible Members

        /// <summary>
        /// Converts to core model.
        /// </summary>
        /// <returns></returns>
        public DalsaTix.Core.Model.Nodes.ActivityPrecondition ConvertToCoreModel()
        {
            // Members are copied in DataMember order 1 to 9, and each identity member converts
            // through its own ConvertToCoreModel.
            DalsaTix.Core.Model.Nodes.ActivityPrecondition coreModelObject = new DalsaTix.Core.Model.Nodes.ActivityPrecondition();
            coreModelObject.Position = this.Position;
            coreModelObject.OpenBrackets = this.OpenBrackets;

            // A null Event is not converted, so the core Event keeps the new core object's
            // starting value. Variable and DocumentContainerIdentity follow the same rule below.
            if (this.Event != null)
            {
                coreModelObject.Event = this.Event.ConvertToCoreModel();
            }

            coreModelObject.Operator = this.Operator;
            // Strings pass across as references, so a null Operator or LiteralValue stays null on
            // the core side.
            coreModelObject.LiteralValue = this.LiteralValue;

            if (this.Variable != null)
            {
                coreModelObject.Variable = this.Variable.ConvertToCoreModel();
            }

            coreModelObject.CloseBrackets = this.CloseBrackets;
            coreModelObject.LogOperator = this.LogOperator;

            if (this.DocumentContainerIdentity != null)
            {
                coreModelObject.DocumentContainerIdentity = this.DocumentContainerIdentity.ConvertToCoreModel();
            }

            return coreModelObject;
        }

        /// <summary>
        /// Converts from core model.
        /// </summary>
        /// <param name="coreModelObject">The core model object.</param>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Nodes.ActivityPrecondition coreModelObject)
        {
            // Runs before any assignment, so if it throws, no property has changed and no
            // notification has fired.
            Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            // Position, both bracket strings, Operator, LiteralValue and LogOperator are always
            // overwritten, null included, and each one raises PropertyChanged.
            this.Position = coreModelObject.Position;
            this.OpenBrackets = coreModelObject.OpenBrackets;

            if (coreModelObject.Event != null)
            {
                // The new EventIdentity is assigned, which raises PropertyChanged, before it is
                // filled. A handler that reads Event at that moment therefore sees an empty
                // identity. The same ordering applies to Variable and DocumentContainerIdentity.
                this.Event = new Sdk.Model.Events.EventIdentity();
                this.Event.ConvertFromCoreModel(coreModelObject.Event);
            }

            this.Operator = coreModelObject.Operator;
            this.LiteralValue = coreModelObject.LiteralValue;

            // A null core Variable leaves the current one in place instead of clearing it. For
            // example, an instance that already holds a variable and then converts from a core
            // term without one still reports the old variable afterwards.
            if (coreModelObject.Variable != null)
            {
                this.Variable = new VariableIdentity();
                this.Variable.ConvertFromCoreModel(coreModelObject.Variable);
            }

            this.CloseBrackets = coreModelObject.CloseBrackets;
            this.LogOperator = coreModelObject.LogOperator;

            if (coreModelObject.DocumentContainerIdentity != null)
            {
                this.DocumentContainerIdentity = new DocumentContainerIdentity();
                this.DocumentContainerIdentity.ConvertFromCoreModel(coreModelObject.DocumentContainerIdentity);
            }
        }
        #endregion

        #region Notification methods

        /// <summary>
        /// Notifies observers that select properties have changed by invoking PropertyChanged.
        /// </summary>
        /// <param name="propertyName"></param>
        private void OnPropertyChanged(string propertyName)
        {
            // Snapshot of the subscribers, so an unsubscription between the check and the call
            // cannot turn the call into a null invocation.
            var tmp = PropertyChanged;
            if (tmp != null)
            {
                PropertyChangedEventArgs e = new PropertyChangedEventArgs(propertyName);

                tmp(this, e);
            }
        }
        #endregion
    }

    /// <summary>
    /// This class is used to support a collection of activity preconditions.
    /// </summary>
    [CollectionDataContract(Name = "ActivityPreconditionCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class ActivityPreconditionCollection : BaseCollection<ActivityPrecondition, DalsaTix.Core.Model.Nodes.ActivityPrecondition>
    {
    }
}
