using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Forms.Controls.MobileControls
{
	/// <summary>
	/// Both attributes let a TouchListItemTemplateBasic travel where this base type is declared,
	/// for DataContract and XML serialization.
	/// </summary>
	[KnownType(typeof(TouchListItemTemplateBasic))]
	[DataContract(Name = "TouchListItemTemplate")]
	[System.Xml.Serialization.XmlInclude(typeof(TouchListItemTemplateBasic))]
	public class TouchListItemTemplate
	{
		public TouchListItemTemplate()
		{
			Initialize();
		}
		/// <summary>
		/// The base implementation does nothing. Subclasses override it.
		/// </summary>
		public virtual void GenerateUniqueControlIds(Form form)
		{
		}

		#region Private Methods
		private void Initialize()
		{
		}

		#endregion

		#region DataMember Event Handlers
		[OnDeserializing]
		private void OnDeserializing(StreamingContext context)
		{
			Initialize();
		}
		#endregion
	}
}
