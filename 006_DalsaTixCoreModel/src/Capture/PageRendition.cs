using System.Runtime.Serialization;
namespace DalsaTix.Core.Model.Capture
{
	[DataContract]
	public class PageRendition
	{
		#region Constructors
		/// <summary>
		/// Default constructor
		/// </summary>
		public PageRendition()
		{
			// Sets Id to 0 and Name to empty so a new rendition never has a null name.
			Initialize();
		}

		#endregion

		#region Public Properties

		/// <summary>
		/// Id of the Rendition
		/// </summary>
		[DataMember]
		public short Id { get; set; }

		/// <summary>
		/// Name of the Rendition
		/// </summary>
		[DataMember]
		public string Name { get; set; }

		/// <summary>
		/// Property for checking rendition is default or not
		/// </summary>
		[DataMember]
		public bool IsDefault { get; set; }

		private string idAsText = string.Empty;

		/// <summary>
		/// Property to get id as a string.
		/// </summary>
		[DataMember]
		public string IdAsText
		{
			get
			{
				// The getter always rebuilds the text from Id, so a value given to the setter is
				// overwritten on the next read; Id 3 reads as "RENDITION_3".
				idAsText = "RENDITION_" + this.Id.ToString();
				return idAsText;
			}
			set
			{
				idAsText = value;
			}
		}
		#endregion

		#region Private Methods

		private void Initialize()
		{
			Id = 0;
			Name = string.Empty;
		}

		/// <summary>
		/// Called when [deserializing].
		/// </summary>
		/// <param name="context">The context.</param>
		[OnDeserializing]
		private void OnDeserializing(StreamingContext context)
		{
			// The data contract serializer does not run constructors, so defaults are set here
			// before members are read.
			this.Initialize();
		}

		#endregion
	}
}
