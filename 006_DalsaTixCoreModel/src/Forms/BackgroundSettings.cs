namespace DalsaTix.Core.Model.Forms
{
	using System.Runtime.Serialization;
	using DalsaTix.Core.Model.Assets;

	/// <summary>
	/// Defines the background settings for capture forms.
	/// </summary>
	[DataContract]
	public class BackgroundSettings
	{
		/// <summary>
		/// Gets or sets a value indicating whether to use the background settings or not.
		/// </summary>
		/// <value><c>true</c> if the Background settings are used; otherwise, <c>false</c>.</value>
		[DataMember]
		public bool UseBackgroundImage { get; set; }

		/// <summary>
		/// Gets or sets the source for the background image.
		/// A value other than null or empty will use the specified value for image source, otherwise the Image store will be used.
		/// </summary>
		/// <value>The image source value or empty or null.</value>
		[DataMember]
		public string ImageSource { get; set; }

		/// <summary>
		/// Gets or sets the image store asset with the details of the image store asset to use as the source for the background image.
		/// </summary>
		/// <value>The image source value or empty or null.</value>
		[DataMember]
		public AssetIdentity ImageStoreSource { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether the values are used to load the Image source settings otherwise 
		/// the end user will select the image source that they want through the 'external image viewer'.
		/// </summary>
		/// <value><c>true</c> if the image source is set, otherwise <c>false</c>.</value>
		[DataMember]
		public bool LoadImageFromStore { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether the background image is resized or not.
		/// </summary>
		/// <value><c>true</c> if the image is reszied, otherwise <c>false</c>.</value>
		[DataMember]
		public bool ResizeImageToFit { get; set; }
	}
}
