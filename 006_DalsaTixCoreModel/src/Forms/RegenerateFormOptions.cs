/*
 * Carries the options for regenerating a form: overwrite and release flags, the new form identity,
 * the target category and whether to apply it, input variables, and old and new resource access
 * tokens. Initialize runs from the constructor and from OnDeserializing, so the identity, category
 * and both token collections are never null after creation or deserialization.
 */
using System.Runtime.Serialization;
using DalsaTix.Core.Model.Categories;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Forms;
using DalsaTix.Core.Model.Variables;


namespace DalsaTix.Core.Model.Forms
{
	[DataContract]
	public class RegenerateFormOptions
	{
		#region Constructor

		public RegenerateFormOptions()
		{
			Initialize();
		}

		#endregion


		#region Serialization

		[DataMember]
		public bool OverwriteExisting { get; set; }

		[DataMember]
		public bool Release { get; set; }

		[DataMember]
		public FormIdentity NewFormIdentity { get; set; }

		[DataMember]
		public CategoryIdentity CategoryIdentity { get; set; }

		[DataMember]
		public bool UpdateCategory { get; set; }

		[DataMember]
		public VariableCollection InputVariables { get; set; }

		[DataMember]
		public ResourceAccessCollection NewResourceAccessTokens { get; set; }

		[DataMember]
		public ResourceAccessCollection OldResourceAccessTokens { get; set; }

		[DataMember]
		public bool IgnoreSourceControlItemCheckOutWarning { get; set; }

		#endregion

		#region Misc

		/// <summary>
		/// InputVariables is left null, and the flags keep their false default.
		/// </summary>
		private void Initialize()
		{
			NewFormIdentity = new FormIdentity();
			CategoryIdentity = new CategoryIdentity();
			NewResourceAccessTokens = new ResourceAccessCollection();
			OldResourceAccessTokens = new ResourceAccessCollection();
		}

		[OnDeserializing]
		private void OnDeserializing(StreamingContext context)
		{
			Initialize();
		}

		#endregion
	}
}
