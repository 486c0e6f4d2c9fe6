namespace Agility.Sdk.Model.Interfaces.Services
{
	using System.ServiceModel;
	using DalsaTix.Integration.Common.ErrorHandling;
	using Agility.Sdk.Model.Tags;

	/// <summary>
	/// Service contract for creating, reading, attaching and deleting tags. Every operation takes
	/// the session ticket as its first argument, so the caller must already hold a session. SaveTag
	/// covers both creating and updating a tag and returns the identity of the saved tag. That
	/// identity is what DeleteTag expects. TagItem and UnTagItem take the same TaggedItem shape, so
	/// a removal names the tag and item pair exactly as it was attached. Failures are reported as
	/// CustomExceptionDetail faults.
	/// </summary>
	[ServiceContract(Namespace = "http://www.galtarix.com/agility/services/sdk", Name = "ITagService")]
	public interface ITagService
	{
		/// <summary>
		/// Create or Update a tag.
		/// </summary>
		/// <param name="sessionId">Ticket identifying the session.</param>
		/// <param name="tag">The tag.</param>
		/// <returns></returns>
		[OperationContract]
		[FaultContract(typeof(CustomExceptionDetail))]
		TagIdentity SaveTag(string sessionId, Tag tag);

		/// <summary>
		/// Get all tags that have the specified tag type.
		/// </summary>
		/// <param name="sessionId">Ticket identifying the session.</param>
		/// <param name="tagFilter">The tag filter.</param>
		/// <returns></returns>
		[OperationContract]
		[FaultContract(typeof(CustomExceptionDetail))]
		TagCollection GetTags(string sessionId, TagFilter tagFilter);

		/// <summary>
		/// Get all tags attached to a certain item.
		/// </summary>
		/// <param name="sessionId">Ticket identifying the session.</param>
		/// <param name="itemIdentity">The item identity.</param>
		/// <returns></returns>
		[OperationContract]
		[FaultContract(typeof(CustomExceptionDetail))]
		TagIdentityCollection GetTagsForItem(string sessionId, TagItemIdentity itemIdentity);

		/// <summary>
		/// Attach a tag to a certain item.
		/// </summary>
		/// <param name="sessionId">Ticket identifying the session.</param>
		/// <param name="taggedItem">The tagged item.</param>
		[OperationContract]
		[FaultContract(typeof(CustomExceptionDetail))]
		void TagItem(string sessionId, TaggedItem taggedItem);

		/// <summary>
		/// Remove a tag from a certain item.
		/// </summary>
		/// <param name="sessionId">Ticket identifying the session.</param>
		/// <param name="taggedItem">The tagged item.</param>
		[OperationContract]
		[FaultContract(typeof(CustomExceptionDetail))]
		void UnTagItem(string sessionId, TaggedItem taggedItem);

		/// <summary>
		/// Delete a tag.
		/// </summary>
		/// <param name="sessionId">Ticket identifying the session.</param>
		/// <param name="tagIdentity">The tag Identity.</param>
		[OperationContract]
		[FaultContract(typeof(CustomExceptionDetail))]
		void DeleteTag(string sessionId, TagIdentity tagIdentity);

		/// <summary>
		/// Get all tagged items that are not deleted and that have the specified tag type.
		/// </summary>
		/// <param name="sessionId">Ticket identifying the session.</param>
		/// <param name="filter">The filter.</param>
		/// <returns></returns>
		[OperationContract]
		[FaultContract(typeof(CustomExceptionDetail))]
		TaggedItemCollection GetTaggedItems(string sessionId, TaggedItemFilter filter);
	}
}
