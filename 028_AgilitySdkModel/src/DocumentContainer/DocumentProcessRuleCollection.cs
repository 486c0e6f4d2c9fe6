namespace Agility.Sdk.Model.DocumentContainer
{
    using System.Runtime.Serialization;
    using Core = DalsaTix.Core.Model.DocumentContainer;

    /// <summary>
    /// A collection of DocumentProcessRule objects.
    /// </summary>
    [CollectionDataContract(Name = "DocumentProcessRuleCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class DocumentProcessRuleCollection : BaseCollection<DocumentProcessRule, Core.DocumentProcessRule>
	{

		#region Constructor

		/// <summary>
        /// Initializes the DocumentProcessRule collection object.
		/// </summary>
		public DocumentProcessRuleCollection()
		{
		}

		#endregion
	}
}
