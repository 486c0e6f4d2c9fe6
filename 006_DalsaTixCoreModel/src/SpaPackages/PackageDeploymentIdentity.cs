using System.Runtime.Serialization;


namespace DalsaTix.Core.Model.SpaPackages
{
	/// <summary>
	/// Represents package deployment identity.
	///
	/// </summary>
	[DataContract]
	public class PackageDeploymentIdentity
	{


		/// <summary>
		/// Creates new instance.
		///
		/// </summary>
		public PackageDeploymentIdentity()
		{
			// Initialize assigns nothing, so Id and Name are null until set.
			Initialize();
		}

		/// <summary>
		/// Gets or sets the unique identifier for the package deployment.
		///
		/// </summary>
		[DataMember]
		public string Id { get; set; }

		/// <summary>
		/// Gets or sets the name of the package deployment.
		///
		/// </summary>
		[DataMember]
		public string Name { get; set; }

		/// <summary>
		/// True only when both Id and Name are null or empty; either one set makes it false. It has
		/// no DataMember attribute, so it is computed on each side rather than sent.
		/// </summary>
		public bool IsEmptyDeploymentIdentity
		{
			get {
				return string.IsNullOrEmpty(Id) && string.IsNullOrEmpty(Name);
			}
		}

		/// <summary>
		/// Initializes defaults.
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
			Initialize();
		}
	}
}
