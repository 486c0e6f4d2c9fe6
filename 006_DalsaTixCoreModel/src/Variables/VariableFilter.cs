using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using System.Xml;
using System.Xml.Serialization;
using System.Xml.XPath;
using Agility.Common.Validation;
using DalsaTix.Common.Xml;
using DalsaTix.Core.Model.Capture;
using DalsaTix.Core.Model.Categories;
using DalsaTix.Core.Model.CaseProcesses;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Jobs;
using DalsaTix.Core.Model.Entities;
using DalsaTix.Core.Model.Groupings;
using DalsaTix.Core.Model.Processes;

namespace DalsaTix.Core.Model.Variables
{
	/// <summary>
	/// Represents a variable filter encapsulates the filter parameters used to search for variables
	/// </summary>
	[DataContract]
	public class VariableFilter
	{
		private ProcessIdentity processIdentity;
		private JobIdentity jobIdentity;
		private string serverId;
		private VariableIdentity variableIdentity;
		private bool useJobVariableCollection;
		private string categoryId;

		/// <summary>
		/// Initializes a new instance of the <see cref="VariableFilter"/> class.
		/// </summary>
		public VariableFilter()
		{
			this.Initialize();
		}
		/// <summary>
		/// Gets or sets the associated case identity.
		/// </summary>
		/// <value>
		/// The associated case indentity.
		/// </value>
		[DataMember]
		public CaseIdentity AssociatedCase { get; set; }

        /// <summary>
        /// Gets or sets the job variable collection.
        /// </summary>
        /// <value>
        /// The job variable collection.
        /// </value>
        [DataMember]
        public JobVariableCollection JobVariableCollection { get; set; }

        /// <summary>
		/// Gets or sets a value indicating whether to use the job variable collection.
        /// </summary>
		/// <value>
		///  <c>true</c> if yes to use the job variable collection; otherwise, <c>false</c>.
		/// </value>
		[DataMember]
		public bool UseJobVariableCollection
		{
			get
			{
				return this.useJobVariableCollection;
			}

			set
			{
				this.useJobVariableCollection = value;
			}
		}

		/// <summary>
		/// Gets or sets the server id.
		/// </summary>
		/// <value>
		/// The server id.
		/// </value>
		[DataMember]
		public string ServerId
		{
			get
			{
				return this.serverId;
			}

			set
			{
				this.serverId = value;
			}
		}

		/// <summary>
		/// Gets or sets the variable process identity.
		/// The system will retrieve and set the variables by process identity once specified.
		/// </summary>
		/// <value>
		/// The variable process identity.
		/// </value>
		[DataMember]
		public ProcessIdentity ProcessIdentity
		{
			get
			{
				return this.processIdentity;
			}

			set
			{
				this.processIdentity = value;
			}
		}

		/// <summary>
		/// Gets or sets the job identity.
		/// The system will retrieve and set the variables by job identity once specified.
		/// </summary>
		/// <value>
		/// The job identity.
		/// </value>
		[DataMember]
		public JobIdentity JobIdentity
		{
			get
			{
				return this.jobIdentity;
			}

			set
			{
				this.jobIdentity = value;
			}
		}

		/// <summary>
		/// Gets or sets the variable identity.
		/// </summary>
		/// <value>
		/// The variable identity.
		/// </value>
		[DataMember]
		public VariableIdentity VariableIdentity
		{
			get
			{
				return this.variableIdentity;
			}

			set
			{
				this.variableIdentity = value;
			}
		}

		/// <summary>
		/// Gets or sets variable category id.
		/// The system will retrieve and set the variables by the category id once specified.
		/// </summary>
		/// <value>
		/// The category id.
		/// </value>
		[DataMember]
		public string CategoryId
		{
			get
			{
				return this.categoryId;
			}

			set
			{
				this.categoryId = value;
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether to search in Archive Data.
		/// </summary>
		/// <value>
		/// <c>true</c> if search in archive; otherwise, <c>false</c>.
		/// </value>
		[DataMember]
		public bool SearchInArchiveData
		{
			get;set;
		}

		/// <summary>
		/// Gets or sets a value indicating whether to include checklist variable object when retrieving the variable object.
		/// </summary>
		/// <value>
		/// <c>true</c> if yes to include checklist variable object; otherwise, <c>false</c>.
		/// </value>
		[DataMember]
		public bool InitializeChecklistVariableValue
		{
			get;set;
		}

		/// <summary>
		/// Gets or sets a value indicating whether to intialize data object variable.
		/// </summary>
		/// <value>
		/// <c>true</c> if yes to initialize the data object variable; otherwise, <c>false</c>.
		/// </value>
		[DataMember]
		public bool InitializeDataObjectVariableValue
		{
			get;set;
		}

		/// <summary>
		/// Gets or sets a value indicating whether to initialize the capture variable.
		/// </summary>
		/// <value>
		/// <c>true</c> if yes to initialize the capture variable; otherwise, <c>false</c>.
		/// </value>
		[DataMember]
		public bool InitializeCaptureVariableValue { get; set; }

		/// <summary>
		/// Checks for default owner id.
		/// </summary>
		/// <returns>True if the variable owner id is specified; otherwise false.</returns>
		public bool CheckForDefaultOwnerId()
		{
			// An identity that is present but has an empty OwnerId counts as not specified.
			if (this.VariableIdentity != null && !string.IsNullOrEmpty(this.VariableIdentity.OwnerId))
			{ 
				return true; 
			}

			return false;
		}

		/// <summary>
		/// Checks for job owner id.
		/// </summary>
		/// <returns>True if the job id is specified; otherwise false.</returns>
		public bool CheckForJobOwnerId()
		{
			if (this.JobIdentity != null && !string.IsNullOrEmpty(this.JobIdentity.Id))
			{ 
				return true; 
			}

			return false;
		}

		/// <summary>
		/// Checks for process owner id.
		/// </summary>
		/// <returns>True if the process id is specified; otherwise false.</returns>
		public bool CheckForProcessOwnerId()
		{
			if (this.ProcessIdentity != null && !string.IsNullOrEmpty(this.ProcessIdentity.Id))
			{ 
				return true; 
			}

			return false;
		}

		/// <summary>
		/// Checks for server owner id.
		/// </summary>
		/// <returns>True if the server id is specified; otherwise false.</returns>
		public bool CheckForServerOwnerId()
		{
			if (!string.IsNullOrEmpty(this.ServerId))
			{ 
				return true; 
			}

			return false;
		}

		/// <summary>
		/// Checks for case owner id.
		/// </summary>
		/// <returns>True if the case id is specified; otherwise false.</returns>
		public bool CheckForCaseOwnerId()
		{
			if (this.AssociatedCase != null && !string.IsNullOrEmpty(this.AssociatedCase.CaseId))
			{
				return true;
			}

			return false;
		}

		/// <summary>
		/// Checks the category id.
		/// </summary>
		/// <returns>True if the category id is specified; otherwise false.</returns>
		public bool CheckForCategoryId()
		{
			if (!string.IsNullOrEmpty(this.CategoryId))
			{
				return true;
			}

			return false;
		}

		/// <summary>
		/// Empty strings keep CheckForServerOwnerId and CheckForCategoryId false until a value is
		/// set, the same as when the value is null.
		/// </summary>
		private void Initialize()
		{
			this.serverId = string.Empty;
			this.useJobVariableCollection = false;
			this.categoryId = string.Empty;
			this.SearchInArchiveData = false;
		}

		/// <summary>
		/// Called when [deserializing].
		/// </summary>
		/// <param name="context">The context.</param>
		[OnDeserializing]
		private void OnDeserializing(StreamingContext context)
		{
			this.Initialize();
		}
	}

	/// <summary>
	/// Maps a source variable to a target variable and converts that pair to and from its XML form.
	/// Both summaries are created on construction, so the XML reader can write into them directly.
	/// </summary>
	[DataContract]
	public class VariableMapping
	{
		public VariableMapping()
		{
			this.Initialize();
		}
		[DataMember]
		public VariableSummary SourceVariable { get; set; }
		[DataMember]
		public VariableSummary TargetVariable { get; set; }
		[DataMember]
		public string InlineValue { get; set; }
		/// <summary>
		/// Requires both SourceVariable and TargetVariable with a non-null Identity. InlineValue is
		/// not written. Elements are written in the order cnjvarid, statevarid, sourcevartype,
		/// targetvartype.
		/// </summary>
		[SuppressMessage("Microsoft.Design", "CA1059:UsePropertiesWhereAppropriate", Justification = "This should be a method not a property")]
		public XmlData ConvertToXml(XmlData existingXmlData, object options)
		{
			ArgumentValidator.ValidateForNotNull("existingXmlData", existingXmlData);
			ArgumentValidator.ValidateForNotNull("options", options);
			XmlElement variableMapping = existingXmlData.Document.CreateElement("cnjinitparam");

			XmlElement targetVariableId = existingXmlData.Document.CreateElement("cnjvarid");
			targetVariableId.InnerText = this.TargetVariable.Identity.Id;
			variableMapping.AppendChild(targetVariableId);

			XmlElement sourceVariableId = existingXmlData.Document.CreateElement("statevarid");
			sourceVariableId.InnerText = this.SourceVariable.Identity.Id;
			variableMapping.AppendChild(sourceVariableId);

			XmlElement sourceVariableType = existingXmlData.Document.CreateElement("sourcevartype");
			// Enum names are written so that ConvertFromXml can read them back with Enum.Parse.
			sourceVariableType.InnerText = this.SourceVariable.VariableType.ToString();
			variableMapping.AppendChild(sourceVariableType);

			XmlElement targetVariableType = existingXmlData.Document.CreateElement("targetvartype");
			targetVariableType.InnerText = this.TargetVariable.VariableType.ToString();
			variableMapping.AppendChild(targetVariableType);

			// The element is created by the document but never appended to it. Only its markup is
			// stored in the Xml property, and the same XmlData instance is returned.
			existingXmlData.Xml = variableMapping.OuterXml;

			return existingXmlData;
		}

		/// <summary>
		/// Fills the existing Source and Target summaries from the child elements of the navigator,
		/// so both summaries and their Identity must be non-null. Element order does not matter. A
		/// missing element makes SelectSingleNode return null and the later Value access throws.
		/// </summary>
		public void ConvertFromXml(XPathNavigator variableMapping)
		{
			ArgumentValidator.ValidateForNotNull("variableMapping", variableMapping);

			XPathNavigator cnjVarId = variableMapping.SelectSingleNode("cnjvarid");
			XPathNavigator stateVarId = variableMapping.SelectSingleNode("statevarid");
			XPathNavigator targetVarType = variableMapping.SelectSingleNode("targetvartype");
			XPathNavigator sourceVarType = variableMapping.SelectSingleNode("sourcevartype");

            this.TargetVariable.Identity.Id = cnjVarId.Value;
            this.SourceVariable.Identity.Id = stateVarId.Value;
            // Enum.Parse is case-sensitive and throws ArgumentException for a name that is not a
            // VariableType member. It also accepts a numeric string.
            this.TargetVariable.VariableType = (VariableType)Enum.Parse(
				typeof(VariableType),
				targetVarType.Value);
            this.SourceVariable.VariableType = (VariableType)Enum.Parse(
				typeof(VariableType),
				sourceVarType.Value);
		}

		private void Initialize()
		{
			this.SourceVariable = new VariableSummary();
			this.TargetVariable = new VariableSummary();
			this.InlineValue = null;
		}

		/// <summary>
		/// DataContractSerializer does not run constructors, so defaults are set here before the
		/// members in the payload overwrite them. The summaries exist even when the payload omits
		/// them.
		/// </summary>
		[OnDeserializing]
		private void OnDeserializing(StreamingContext context)
		{
			this.Initialize();
		}
	}

	/// <summary>
	/// VariableSearchResult represents the objects detail informaton of a variable
	/// </summary>
	[DataContract]
	public class VariableSearchResult
	{
		private VariableCategory variableCategory;
		private Variable variable;

		/// <summary>
		/// Initializes a new instance of the <see cref="VariableSearchResult"/> class.
		/// </summary>
		public VariableSearchResult()
		{
			this.Initialize();
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="VariableSearchResult"/> class.
		/// </summary>
		/// <param name="variable">Object of VariableSearchResult data type.</param>
		/// <param name="variableCategory">The variable category.</param>
		public VariableSearchResult(Variable variable, VariableCategory variableCategory)
		{
			this.Variable = variable;
			this.variableCategory = variableCategory;
		}

		/// <summary>
		/// Gets or sets the variable category.
		/// <value>
		/// <c>VariableCategory.VariableNotFound</c>, if the variable is not found in the category;
		/// otherwise <c>VariableCategory.Cachedvariable</c>.
		/// </value>
		/// </summary>
		[DataMember]
		public VariableCategory VariableCategory
		{
			get
			{
				return this.variableCategory;
			}
			set
			{
				this.variableCategory = value;
			}
		}

		/// <summary>
		/// Gets or sets an object of the given variable.
		/// </summary>
		[DataMember]
		public Variable Variable
		{
			get
			{
				return this.variable;
			}
			set
			{
				this.variable = value;
			}
		}

		/// <summary>
		/// A result created with the default constructor or by deserialization reports
		/// VariableNotFound until a category is assigned.
		/// </summary>
		private void Initialize()
		{
			this.variableCategory = Enumerations.VariableCategory.VariableNotFound;
		}

		/// <summary>
		/// Called when [deserializing].
		/// </summary>
		/// <param name="context">The context.</param>
		[OnDeserializing]
		private void OnDeserializing(StreamingContext context)
		{
			this.Initialize();
		}
	}

	/// <summary>
	/// Use this VariableSummary class to simplify acquisition of basic information for a Variable
	/// </summary>
	[DataContract]
	[XmlInclude(typeof(ComplexVariable))]
	[KnownType(typeof(ComplexVariable))]
	[XmlInclude(typeof(ComplexVariableRow))]
	[KnownType(typeof(ComplexVariableRow))]
	[XmlInclude(typeof(ComplexVariableCell))]
	[KnownType(typeof(ComplexVariableCell))]
	[XmlInclude(typeof(ComplexVariableRowCollection))]
	[KnownType(typeof(ComplexVariableRowCollection))]
	[XmlInclude(typeof(ComplexVariableCellCollection))]
	[KnownType(typeof(ComplexVariableCellCollection))]
	[XmlInclude(typeof(ComplexVariableValue))]
	[KnownType(typeof(ComplexVariableValue))]
	[XmlInclude(typeof(SimpleVariable))]
	[KnownType(typeof(SimpleVariable))]
	[XmlInclude(typeof(XmlVariable))]
	[KnownType(typeof(XmlVariable))]
	[XmlInclude(typeof(XmlExpressionVariable))]
	[KnownType(typeof(XmlExpressionVariable))]
	public class VariableSummary
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="VariableSummary"/> class.
		/// </summary>
		public VariableSummary()
		{
			this.Initialize();
		}

		/// <summary>
		/// Gets or sets value of identity.
		/// </summary>
		[DataMember]
		public VariableIdentity Identity { get; set; }

		/// <summary>
		/// Gets or sets value of Variable base data type object.
		/// </summary>
		[DataMember]
		public VariableBaseType VariableBaseType { get; set; }

		/// <summary>
		/// Gets or sets value of system data type object.
		/// </summary>
		[DataMember]
		public VariableType VariableType { get; set; }

		/// <summary>
		/// Gets or sets value of Simple variable type object.
		/// </summary>
		[DataMember]
		public SimpleVariableType SimpleVariableType { get; set; }

		/// <summary>
		/// Gets or sets value of data.
		/// </summary>
		[DataMember]
		public Object Value { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether value is dynamic type.
		/// </summary>
		[DataMember]
		public Boolean Dynamic { get; set; }

		/// <summary>
		/// Gets or sets the grouping to which this variable belongs.
		/// </summary>
		[DataMember]
		public Grouping Grouping { get; set; }

		/// <summary>
		/// Gets or sets the category to which this variable beognes too.
		/// </summary>
		[DataMember]
		public CategoryIdentity Category { get; set; }

		/// <summary>
		/// Gets or sets the entity to which this variable belongs to.
		/// </summary>
		[DataMember]
		public EntityRef Entity { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether variable is set to secure.
		/// </summary>
		[DataMember]
		public bool IsSecure { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether variable value has changed from the previous value.
		/// </summary>
		[DataMember]
		public bool ValueChanged { get; set; }

		/// <summary>
		/// Gets or sets the capture variable object of the given variable.
		/// </summary>
		[DataMember]
		public CaptureObject CaptureVariableObject { get; set; }

		/// <summary>
		/// Gets or sets the expression if the variable is derived.
		/// </summary>
		[DataMember]
		public string DerivedExpression { get; set; }

		/// <summary>
		/// Gets or sets the error code mapping type.
		/// </summary>
		[DataMember]
		public ErrorCodeMappingType ErrorCodeMappingType { get; set; }

		/// <summary>
		/// Gets or sets the variable display properties.
		/// </summary>
		[DataMember]
		public VariableDisplayProperties VariableDisplayProperties { get; set; }

		/// <summary>
		/// Computed from a temporary Variable that holds only Identity and VariableType, so no
		/// other field of the summary affects the result. Not a DataMember, so it is not
		/// serialized.
		/// </summary>
		public bool IsCaptureVariable
		{
			get
			{
				var variable = new Variable
				{
					Identity = this.Identity,
					VariableType = this.VariableType
				};
				return variable.IsCaptureVariable;
			}
		}

		/// <summary>
		/// Gets or sets the base variable type of the variable.
		/// </summary>
		[DataMember]
		public VariableType BaseVariableType { get; set; }

		/// <summary>
		/// Gets or sets the variable scope.
		/// </summary>
		[DataMember]
		public VariableScope VariableScope { get; set; }

		/// <summary>
		/// Gets or sets the base variable id.
		/// </summary>
		[DataMember]
		public string BaseVariableId { get; set; }

		/// <summary>
		/// Gets or sets the mapped field id. This is only used for Form Variable.
		/// </summary>
		[DataMember]
		public string MappedFieldId { get; set; }

		/// <summary>
		/// This method converts to Variable.
		/// </summary>
		public Variable ConvertToVariable()
		{
			// Id and DisplayName are copied into the new Variable's own Identity, so the two
			// objects do not share one identity instance. SimpleVariableType, VariableBaseType,
			// Entity, VariableScope, BaseVariableId, MappedFieldId, VariableDisplayProperties and
			// ValueChanged are not carried over.
			var variable = new Variable();
			variable.Identity.Id = this.Identity.Id;
			variable.Grouping = this.Grouping;
			variable.Category = this.Category;
			variable.Identity.DisplayName = this.Identity.DisplayName;
			variable.Dynamic = this.Dynamic;
			variable.Value = this.Value;
			variable.VariableType = this.VariableType;
			variable.BaseVariableType = this.BaseVariableType;
			variable.CaptureVariableObject = this.CaptureVariableObject;
			variable.ErrorCodeMappingType = this.ErrorCodeMappingType;
			variable.IsSecure = this.IsSecure;
			variable.DerivedExpression = this.DerivedExpression;
			return variable;
		}

		/// <summary>
		/// This is method to convert to variable summary.
		/// </summary>
		/// <param name="variable">process Variable</param>
		public void ConvertToVariableSummary(JobVariable variable)
		{
			// Overwrites fields of this summary in place and writes into the existing Identity.
			// Grouping, Category and the other fields not listed keep their previous values.
			ArgumentValidator.ValidateForNotNull("variable", variable);
			this.Identity.Id = variable.Id;
			this.Identity.DisplayName = variable.DisplayName;
			this.Dynamic = variable.Dynamic;
			this.Value = variable.Value;
			this.VariableType = variable.VariableType;
			this.BaseVariableType = variable.BaseVariableType;
			this.CaptureVariableObject = variable.CaptureVariableObject;
			this.DerivedExpression = this.DerivedExpression;
		}

		/// <summary>
		/// This method checks value object for the field separator character.
		/// </summary>
		/// <param name="varId">variable unique identifiier</param>
		/// <param name="cachedVarId">cached variable unique identifier</param>
		/// <returns>value if found else with field character.</returns>
		public string CheckForFieldSeparator(string varId, string cachedVarId)
		{
			ArgumentValidator.ValidateStringForNotNullOrEmpty("varId", varId);
			ArgumentValidator.ValidateStringForNotNullOrEmpty("cachedVarId", cachedVarId);
			// Only an id containing "_" whose base type can have fields is remapped. Every other
			// case returns cachedVarId unchanged.
			if (varId.Contains("_") && Variable.CanDataTypeHaveFields(
				this.BaseVariableType))
			{
				// Strips the base id from the cached id, leaving only its index suffix. With
				// BaseVariableId "Order" and cachedVarId "Order@2", "Order@2" becomes "Order_2"
				// and then "_2". BaseVariableId must be non-empty here, or string.Replace throws.
				var indexValue = cachedVarId.Replace("@", "_").Replace(this.BaseVariableId, string.Empty);
				if (!varId.Contains("@"))
				{
					// A varId without "@" is rebuilt from the base id with "_" turned into "@",
					// plus the suffix. With the values above and varId "Order_Qty", the result is
					// "Order_2".
					varId = this.BaseVariableId.Replace("_", "@") + indexValue;
				}
				else
				{
					varId = cachedVarId;
				}
			}
			else
			{
				varId = cachedVarId;
			}

			return varId;
		}

		/// <summary>
		/// Identity and Category are always created here, so the converters can write Identity.Id
		/// without a null check. BaseVariableType starts as Empty.
		/// </summary>
		private void Initialize()
		{
			this.Identity = new VariableIdentity();
			this.Category = new CategoryIdentity();
			this.VariableDisplayProperties = new VariableDisplayProperties();
			this.IsSecure = false;
			this.BaseVariableType = VariableType.Empty;
		}

		/// <summary>
		/// Called when [deserializing].
		/// </summary>
		/// <param name="context">The context.</param>
		[OnDeserializing]
		private void OnDeserializing(StreamingContext context)
		{
			this.Initialize();
		}
	}
}
