using System;
using DalsaTix.Core.Model.Processes;
using System.Runtime.Serialization;
using DalsaTix.Common.Utilities;

namespace DalsaTix.Core.Model.Resources
{
	[DataContract]
	public class ResourceProcessSkillLevel
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="ResourceProcessSkillLevel"/> class.
		/// </summary>
		public ResourceProcessSkillLevel()
		{
			Initialize();
		}

		/// <summary>
		/// Gets or sets the id.
		/// </summary>
		/// <value>The id.</value>
		[DataMember]
		public ResourceIdentity Identity { get; set; }

		/// <summary>
		/// Gets or sets the process id.
		/// </summary>
		/// <value>The process id.</value>
		[DataMember]
		public ProcessIdentity Process { get; set; }

		/// <summary>
		/// Gets or sets the skill level.
		/// </summary>
		/// <value>The skill level.</value>
		[DataMember]
		public int SkillLevel { get; set; }

		/// <summary>
		/// Gets or sets the name of the skill level.
		/// </summary>
		/// <value>The name of the skill level.</value>
		[DataMember]
		public string SkillLevelName { get; set; }

		/// <summary>
		/// Gets or sets the comment.
		/// </summary>
		/// <value>The comment.</value>
		[DataMember]
		public string Comment { get; set; }

		/// <summary>
		/// Gets or sets the last modifed date time.
		/// </summary>
		/// <value>The last modifed date time.</value>
		[DataMember]
		public DateTime LastModifiedDateTime { get; set; }

		private void Initialize()
		{
			Identity = new ResourceIdentity();
			// A new Identity.Id is generated on every construction and again before
			// deserialization. A payload carrying Identity replaces it.
			Identity.Id = BinaryConverter.GenerateGuid();
			// The default skill level is 1, matching the default in ResourceAvailabilityFilter,
			// where the same value is a short.
			SkillLevel = 1;
			Process = new ProcessIdentity();
			SkillLevelName = string.Empty;
		    // LastModifiedDateTime is local time, with Kind Local, taken when the object is
		    // created. A payload that omits this member keeps the time of deserialization.
		    LastModifiedDateTime = DateTime.Now;
		}

		[OnDeserializing]
		private void OnDeserializing(StreamingContext context)
		{
			Initialize();
		}
	}
}
