/*
 * Data contract for one calculation step tied to a process activity, holding its input variables,
 * the scripts to run, a validation flag, a method tag, a comment and two flags named for exit and
 * continue behaviour that this class only stores. The constructor and the pre-deserialization hook
 * both call Initialize, so the activity identity and both collections start non-null either way.
 */
using DalsaTix.Core.Model.Activities;
using DalsaTix.Core.Model.Variables;
using System.Runtime.Serialization;
using System.Diagnostics.CodeAnalysis;


namespace DalsaTix.Core.Model.Calculations
{
	[SuppressMessage("Microsoft.Naming", "CA1724:TypeNamesShouldNotMatchNamespaces", Justification="needed")]
	[DataContract]
	public class CalculationNode
	{
		#region constructor
		public CalculationNode()
		{
			this.Initialize();
		}

		#endregion 

		#region properties

		[DataMember]
		public ProcessActivityIdentity ProcessActivityIdentity
		{
			get;
			set;
		}

		[DataMember]
		public VariableCollection InputVariables
		{
			get;
			set;
		}

		[DataMember]
		public CalculationScriptCollection CalculationScriptCollection
		{
			get;
			set;
		}

		[DataMember]
		public bool ValidateScript
		{
			get;
			set;
		}

		[DataMember]
		public string MethodTag
		{
			get;
			set;
		}

		[DataMember]
		public bool ExitIfTrue
		{
			get;
			set;
		}

		[DataMember]
		public bool ContinueIfFalse
		{
			get;
			set;
		}

		[DataMember]
		public string Comment
		{
			get;
			set;
		}

		#endregion 
		#region ctor, OnDeSerializing

		/// <summary>
		/// Replaces the identity and both collections with new empty objects. Calling it after data
		/// has been set would discard that data, which is why only the constructor and the
		/// deserialization hook call it.
		/// </summary>
		private void Initialize()
		{
			this.ProcessActivityIdentity = new ProcessActivityIdentity();
			this.InputVariables = new VariableCollection();
			this.CalculationScriptCollection = new CalculationScriptCollection();
			this.ValidateScript = false;

		}

		/// <summary>
		/// DataContractSerializer builds the object without running the constructor, so this hook
		/// runs Initialize first. Members in the payload then overwrite these defaults, and any
		/// that are missing stay empty or false.
		/// </summary>
		[OnDeserializing]
		private void OnDeserializing(StreamingContext context)
		{
			this.Initialize();
		}

		#endregion

	}
}
