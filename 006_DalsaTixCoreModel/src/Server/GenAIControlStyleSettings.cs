/*
 * Serializable style defaults for a generated-AI control header: colours, gradient use and an
 * image icon. The same Initialize runs on construction and again before deserialization.
 */
using System;
using System.Runtime.Serialization;
using DalsaTix.Core.Model.Assets;
using DalsaTix.Core.Model.Enumerations;

namespace DalsaTix.Core.Model.Server
{
	[DataContract]
	public class GenAIControlStyleSettings
	{
		public GenAIControlStyleSettings()
		{
			Initialize();
		}

		[DataMember]
		public string HeaderColor { get; set; }

		[DataMember]
		public Boolean ApplyGradient { get; set; }

		[DataMember]
		public string FadeToColor { get; set; }

		[DataMember]
		public AssetIdentity Icon { get; set; }

		[DataMember]
		public string HeaderFontColor { get; set; }

		private void Initialize()
		{
			this.ApplyGradient = true;
			// Colour strings are stored as given and passed on unparsed.
			this.HeaderColor = "#FF8D28E5FF";
			this.FadeToColor = "#FF159BE5FF";
			this.HeaderFontColor = "#FFFFFFFFFF";
			this.Icon = new AssetIdentity() { Name = "speech_bubble.png", AssetType = AssetType.Image };
		}

		/// <summary>
		/// The data contract serializer does not run constructors, so this re-applies the defaults;
		/// members missing from the incoming data keep them.
		/// </summary>
		[OnDeserializing]
		private void OnDeserializing(StreamingContext context)
		{
			Initialize();
		}

	}
}
