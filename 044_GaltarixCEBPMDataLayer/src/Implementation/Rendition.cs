/*
 * Holds one named rendition of an image, with its pixel size and resolutions, and turns it to and
 * from JSON with DataContractJsonSerializer. Only the members marked DataMember go into the JSON.
 * The binary data is left out, so Deserialize needs the data passed in separately to attach it
 * again.
 */
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;
using Galtarix.CEBPM.DataLayer.Api;
using System.Text;
using System.Drawing;

namespace Galtarix.CEBPM.DataLayer.Implementation
{
    [DataContract]
	internal class Rendition : IRendition
	{
		public Rendition(string name, Api.IBinaryData data, Size size, float horResolution, float verResolution)
		{
            Name = name;
			Data = data;
			Size = size;
			HorizontalResolution = horResolution;
			VerticalResolution = verResolution;
		}
		
		/// <summary>
		/// There is no DataMember here, so the data never goes into the JSON text.
		/// </summary>
		public IBinaryData Data { get; private set; }

		[DataMember]
		public string Name { get; private set; }

		[DataMember]
		public Size Size { get; private set; }

		[DataMember]
		public float HorizontalResolution { get; private set; }

		[DataMember]
		public float VerticalResolution { get; private set; }

		public static string Serialize(Rendition rendition)
		{
			MemoryStream stream = new MemoryStream();
			DataContractJsonSerializer serializer = new DataContractJsonSerializer(typeof(Rendition));
			serializer.WriteObject(stream, rendition);
			// The stream is rewound after writing. Without this the reader would start at the end
			// and return an empty string.
			stream.Position = 0;
			StreamReader reader = new StreamReader(stream, Encoding.UTF8);
			return reader.ReadToEnd();
		}

		public static Rendition Deserialize(string info, IBinaryData data)
		{
			DataContractJsonSerializer serializer = new DataContractJsonSerializer(typeof(Rendition));
			// The serializer does not run the constructor and fills the private setters from the
			// JSON, so Data is null until the next line sets it.
			Rendition rendition = (Rendition)serializer.ReadObject(new MemoryStream(Encoding.UTF8.GetBytes(info)));
			rendition.Data = data;
			return rendition;
		}
	}
}
