using System.Runtime.Serialization;
using DalsaTix.Core.Model.Assets;

namespace DalsaTix.Core.Model.Forms
{
	/// <summary>
	/// Represents all images uploaded either from the Image Store or a WebServer Path 
	/// </summary>
	[DataContract]
	public class ImagesInfo
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="ImagesInfo"/> class.
		/// </summary>
		public ImagesInfo()
		{
			// There is no OnDeserializing callback here, so these defaults apply only to instances
			// built in code. After deserialization, a member missing from the payload is null.
			ImageAssetsFromStore = new AssetSummaryCollection();
			ImagesFromPath = new StringCollection();
		}

		/// <summary>
		/// Gets or sets the image assets from store.
		/// </summary>
		/// <value>The image assets from store.</value>
		[DataMember]
		public AssetSummaryCollection ImageAssetsFromStore { get; set; }

		/// <summary>
		/// Gets or sets the images from path.
		/// </summary>
		/// <value>The images from path.</value>
		[DataMember]
		public StringCollection ImagesFromPath { get; set; }
	}
}
