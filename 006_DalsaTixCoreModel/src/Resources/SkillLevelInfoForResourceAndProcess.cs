using System;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Resources
{
	[DataContract]
	public class SkillLevelInfoForResourceAndProcess
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="SkillLevelInfoForResourceAndProcess"/> class.
		/// </summary>
		public SkillLevelInfoForResourceAndProcess()
		{
			Initialize();
		}

		/// <summary>
		/// Gets or sets the resource id.
		/// </summary>
		/// <value>The resource id.</value>
		[DataMember]
		public ResourceIdentity ResourceId { get; set; }

		/// <summary>
		/// Gets or sets the last modifed date time.
		/// </summary>
		/// <value>The last modified date time.</value>
		[DataMember]
		public DateTime LastModifiedDateTime { get; set; }

		/// <summary>
		/// ResourceId always has an instance. LastModifiedDateTime is not set here and starts as
		/// DateTime.MinValue, unlike ResourceProcessSkillLevel, which uses the current time.
		/// </summary>
		private void Initialize()
		{
			ResourceId = new ResourceIdentity();
		}

		[OnDeserializing]
		private void OnDeserializing(StreamingContext context)
		{
			Initialize();
		}
	}
}
