using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Forms.Controls.MobileControls
{
	/// <summary>
	/// Lets a TouchListItemTemplateBasic travel where this base type is declared, for XML
	/// serialization.
	/// </summary>
	[System.Xml.Serialization.XmlInclude(typeof(TouchListItemTemplateBasic))]
	public abstract partial class TouchListItemTemplate
	{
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
