using System.Runtime.Serialization;
using DalsaTix.Core.Model.SpaPackages;
using DalsaTix.Core.Model;

namespace DalsaTix.Core.Model.SpaPackages
{
	/// <summary>
	/// Represents the detailed deployment settings for a specific server.
	///
	/// </summary>
	[DataContract]
	public class DeployServerSetting
	{
		/// <summary>
		/// Creates a new <see cref="DeployServerSetting"/> instance.
		///
		/// </summary>
		public DeployServerSetting()
		{
			// Initialize assigns nothing, so Name, Description and Value stay null unless set.
			Initialize();
		}

		/// <summary>
		/// Gets or sets the setting name.
		///
		/// </summary>
		[DataMember]
		public string Name { get; set; }

		/// <summary>
		/// Gets or sets the setting description.
		///
		/// </summary>
		[DataMember]
		public string Description { get; set; }

		/// <summary>
		/// Gets or sets the setting value.
		///
		/// </summary>
		[DataMember]
		public string Value { get; set; }

		/// <summary>
		/// Called when initializing.
		///
		/// </summary>
		private void Initialize()
		{

		}

		/// <summary>
		/// Called when deserializing.
		///
		/// </summary>
		[OnDeserializing]
		private void OnDeserializing(StreamingContext context)
		{
			// A payload missing any of the three strings leaves that string null.
			Initialize();
		}
	}

}
