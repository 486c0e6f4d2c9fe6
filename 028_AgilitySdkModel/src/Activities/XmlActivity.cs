/*
 * Models an XML activity node and converts it to and from the core node model. It holds action and
 * value type codes, an explicit XML expression, an expression variable, a value name, a value text
 * and a value variable. The constructors create the expression and both variable identities so
 * that ConvertFromCoreModel can fill them in place. Each nested object is converted only when
 * present: null SDK members are skipped going out, and null core members going back leave the SDK
 * objects unchanged. The short codes and strings are copied unchanged in both directions.
 */
using System;
using System.Runtime.Serialization;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using CoreModel = DalsaTix.Core.Model;
using Agility.Sdk.Model.Variables;
using Agility.Sdk.Model.Nodes;
using Agility.Sdk.Model.Processes;

namespace Agility.Sdk.Model.Activities
{
    [DataContract(Name = "XmlActivity",
                  Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class XmlActivity : ActivityNode,
                               ICoreModelConvertible<CoreModel.Nodes.Node>
    {
        public XmlActivity()
            : base()
        {
            // ConvertFromCoreModel fills these three objects in place; ValueName and ValueText
            // stay null until set.
            this.ExplicitExpression = new XmlExpression();
            this.ExpressionVariable = new VariableIdentity();
            this.ValueVariable = new VariableIdentity();

            // This NodeType is what ConvertToCoreModel passes to the core node factory.
            NodeType = (Int16)CoreModel.Enumerations.NodeType.XmlActivity;
            NodeColorGroup = (Int16)CoreModel.Enumerations.NodeColorGroup.Miscellaneous;
        }

        public XmlActivity(ProcessSummary process)
            : base(process)
        {
            this.ExplicitExpression = new XmlExpression();
            this.ExpressionVariable = new VariableIdentity();
            this.ValueVariable = new VariableIdentity();

            NodeType = (Int16)CoreModel.Enumerations.NodeType.XmlActivity;
            NodeColorGroup = (Int16)CoreModel.Enumerations.NodeColorGroup.Miscellaneous;
        } 

        /// <summary>
        /// Copied unchanged to and from the core node; this class gives the value no meaning and
        /// checks no range.
        /// </summary>
        [DataMember(Name = "ActionType", Order = 1, IsRequired = false)]
        public short ActionType
        {
            get
            {
                return this.actionType;
            }
            set
            {
                this.actionType = value;
                this.OnPropertyChanged("ActionType");
            }
        }

        /// <summary>
        /// Like ActionType, a raw short passed through both conversions unchanged.
        /// </summary>
        [DataMember(Name = "ValueType", Order = 2, IsRequired = false)]
        public short ValueType
        {
            get 
            {
                return this.valueType;
            }
            set
            {
                this.valueType = value;
                this.OnPropertyChanged("ValueType");
            }
        }

        [DataMember(Name = "ExplicitExpression", Order = 3, IsRequired = false)]
        public XmlExpression ExplicitExpression
        {
            get
            {
                return this.explicitExpression;
            }
            set
            {
                this.explicitExpression = value;
                this.OnPropertyChanged("ExplicitExpression");
            }
        }

        [DataMember(Name = "ExpressionVariable", Order = 4, IsRequired = false)]
        public VariableIdentity ExpressionVariable
        {
            get 
            {
                return this.expressionVariable;
            }
            set 
            {
                this.expressionVariable = value;
                this.OnPropertyChanged("ExpressionVariable");
            }
        }

        [DataMember(Name = "ValueName", Order = 5, IsRequired = false)]
        public String ValueName
        {
            get 
            {
                return this.valueName;
            }
            set
            {
                this.valueName = value;
                this.OnPropertyChanged("ValueName");
            }
        }

        [DataMember(Name = "ValueText", Order = 6, IsRequired = false)]
        public String ValueText
        {
            get
            {
                return this.valueText;
            }
            set
            {
                this.valueText = value;
                this.OnPropertyChanged("ValueText");
            }
        }

        [DataMember(Name = "ValueVariable", Order = 7, IsRequired = false)]
        public VariableIdentity ValueVariable
        {
            get 
            {
                return this.valueVariable;
            }
            set
            {
                this.valueVariable = value;
                this.OnPropertyChanged("ValueVariable");
            }
        }

        /// <summary>
        /// Maps the properties.
        /// </summary>
        /// <param name="nodeToMap">The node to map.</param>
        public void MapProperties(Node nodeToMap)
        {
            Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("nodeToMap", nodeToMap);
            // Only the inherited node data is copied; none of the XML members of nodeToMap are
            // taken over.
            base.MapProperties(nodeToMap);
        }

        public override CoreModel.Nodes.Node ConvertToCoreModel()
        {
            CoreModel.Nodes.Node node = CoreModel.Factories.NodeFactory.CreateNode((CoreModel.Enumerations.NodeType)this.NodeType, this.Process.ConvertToCoreModel(), null);

            CoreModel.Activities.XmlActivity activitynode = new CoreModel.Activities.XmlActivity(this.Process.ConvertToCoreModel());

            // The cast throws InvalidCastException unless the node overload returns a core
            // XmlActivity.
            activitynode = (CoreModel.Activities.XmlActivity)this.ConvertToCoreModel(node);

            activitynode.ActionType = this.ActionType;
            activitynode.ValueType = this.ValueType;
            // A null SDK member is skipped, so the core node keeps whatever value it holds after
            // the node overload ran.
            if (this.ExplicitExpression != null) {
                activitynode.ExplicitExpression = this.ExplicitExpression.ConvertToCoreModel();
            }
            if (this.ExpressionVariable != null) {
                activitynode.ExpressionVariable = this.ExpressionVariable.ConvertToCoreModel();
            }
            // ValueName and ValueText are copied even when null.
            activitynode.ValueName = this.ValueName;
            activitynode.ValueText = this.ValueText;
            if (this.ValueVariable != null) {
                activitynode.ValueVariable = this.ValueVariable.ConvertToCoreModel();
            }
            return activitynode;
        }

        public override void ConvertFromCoreModel(CoreModel.Nodes.Node coreModelObject)
        {
            Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            // Any other core node type gives null here, and the ActionType read below then throws.
            CoreModel.Activities.XmlActivity xmlactivity = coreModelObject as CoreModel.Activities.XmlActivity;

            base.ConvertFromCoreModel(coreModelObject);
            this.ActionType = xmlactivity.ActionType;
            this.ValueType = xmlactivity.ValueType;
            // These calls fill the constructor-created SDK objects in place, so ExplicitExpression
            // and ExpressionVariable must be non-null. A deserialized instance does not ensure
            // that, because the data contract serializer runs no constructor.
            if (xmlactivity.ExplicitExpression != null)
            {
                this.ExplicitExpression.ConvertFromCoreModel(xmlactivity.ExplicitExpression);
            }
            if (xmlactivity.ExpressionVariable != null)
            {
                this.ExpressionVariable.ConvertFromCoreModel(xmlactivity.ExpressionVariable);
            }
            this.ValueName = xmlactivity.ValueName;
            this.ValueText = xmlactivity.ValueText;
            // A core value variable with a null or empty Id is treated as absent. The SDK
            // ValueVariable then keeps its previous contents, usually the empty identity from the
            // constructor.
            if (xmlactivity.ValueVariable != null && !String.IsNullOrEmpty(xmlactivity.ValueVariable.Id))
            {
                this.ValueVariable.ConvertFromCoreModel(xmlactivity.ValueVariable);
            } 
        }

        #region private fields

        /// <summary>
        /// Backing fields for the properties above; the two shorts default to 0 and the strings to
        /// null.
        /// </summary>
        private Agility.Sdk.Model.Variables.VariableIdentity valueVariable;

        private string valueText;
        
        private string valueName;

        private Agility.Sdk.Model.Variables.VariableIdentity expressionVariable;

        private Agility.Sdk.Model.Variables.XmlExpression explicitExpression;

        short valueType;

        short actionType;

        #endregion
    }
}
