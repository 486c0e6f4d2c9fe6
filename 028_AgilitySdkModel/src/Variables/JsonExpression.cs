using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using System.ServiceModel;
using System.Xml.Serialization;

using Agility.Common.Validation;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;

namespace Agility.Sdk.Model.Variables
{
	/// <summary>
	/// Represents a JSON expression that extracts data from a source variable.
	/// </summary>
	[KnownType(typeof(VariableIdentity2))]
	[XmlInclude(typeof(VariableIdentity2))]
	[DataContract(Namespace = "http://www.galtarix.com/agility/services/sdk",
	Name = "JsonExpression")]
	public class JsonExpression : IExtensibleDataObject, INotifyPropertyChanged, ICoreModelConvertible<DalsaTix.Core.Model.Variables.JsonExpression>
	{
		private VariableIdentity sourceVariable;
		private string expressionText;
		
		/// <summary>
		/// Constructor
		/// </summary>
		public JsonExpression()
		{
			// Deserialization skips this constructor, so SourceVariable is null if the message
			// omits it. Both conversion methods dereference it.
			this.sourceVariable = new VariableIdentity();
		}

		/// <summary>
		/// Gets or sets the source variable used in the JSON expression.
		/// </summary>
		[DataMember(Name = "SourceVariable", Order = 0, IsRequired = false)]
		public VariableIdentity SourceVariable
		{
			get
			{
				return this.sourceVariable;
			}

			set
			{
				// The event is raised on every set, even when the value is unchanged.
				this.sourceVariable = value;
				this.OnPropertyChanged("SourceVariable");
			}
		}

		/// <summary>
		/// Gets or sets the JSON expression that will be used to extract data from the SourceVariable.
		/// </summary>
		[DataMember(Name = "ExpressionText", Order = 1, IsRequired = false)]
		public String ExpressionText
		{
			get
			{
				return this.expressionText;
			}

			set
			{
				this.expressionText = value;
				this.OnPropertyChanged("ExpressionText");
			}
		}

        /// <summary>
        /// Extension data
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

		#region ICoreModelConvertible<JsonExpression> Members

		public DalsaTix.Core.Model.Variables.JsonExpression ConvertToCoreModel()
		{
			return new DalsaTix.Core.Model.Variables.JsonExpression()
			{
				SourceVariable = this.SourceVariable.ConvertToCoreModel(),
				ExpressionText = this.ExpressionText
			};
		}

		public void ConvertFromCoreModel(DalsaTix.Core.Model.Variables.JsonExpression coreModelObject)
		{
			ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
			// Converts into the existing instance without using the setter, so no SourceVariable
			// change is raised; only ExpressionText notifies.
			this.SourceVariable.ConvertFromCoreModel(coreModelObject.SourceVariable);
			this.ExpressionText = coreModelObject.ExpressionText;
		}

		#endregion

		/// <summary>
		/// Raises PropertyChanged event of xml data binding
		/// </summary>
		/// <param name="propertyName">Name of the property that was changed</param>
		private void OnPropertyChanged(String propertyName)
		{
			// Does nothing when no handler is attached.
			if (this.PropertyChanged != null)
			{
				PropertyChangedEventArgs eventdata = new PropertyChangedEventArgs(propertyName);
				this.PropertyChanged(this, eventdata);
			}
		}

		#region INotifyPropertyChanged Members

		/// <summary>
		/// PropertyChanged event of xml data binding
		/// </summary>
		public event PropertyChangedEventHandler PropertyChanged;

		#endregion
	}
}
