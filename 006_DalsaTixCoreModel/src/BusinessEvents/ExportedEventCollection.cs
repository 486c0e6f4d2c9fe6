namespace DalsaTix.Core.Model.BusinessEvents
{
    using Agility.Common.Validation;

    /// <summary>
    /// Contains a collection of ExportedEvent 
    /// </summary>
    public class ExportedEventCollection : BaseCollection<ExportedEvent>
	{
		/// <summary>
		/// Throws on a null source; items matching an existing FileName with case-sensitive
		/// equality, including earlier items from the same source, are skipped.
		/// </summary>
		public void AddUniqueData(ExportedEventCollection exportedEventCollection)
		{
			ArgumentValidator.ValidateForNotNull("exportedEventCollection", exportedEventCollection);

			foreach (ExportedEvent exportedEvent in exportedEventCollection)
			{
				//If no such element is there, add the element into list
				if (this.Find(ep => ep.FileName == exportedEvent.FileName) == null)
				{
					this.Add(exportedEvent);
				}
			}
		}

		/// <summary>
		/// Throws on null; an item is added only when no entry shares its FileName, so the first
		/// one kept wins.
		/// </summary>
		public void AddUniqueDataItem(ExportedEvent exportedEvent)
		{
			ArgumentValidator.ValidateForNotNull("exportedEvent", exportedEvent);


			//If no such element is there, add the element into list
			if (this.Find(ep => ep.FileName == exportedEvent.FileName) == null)
			{
				this.Add(exportedEvent);

			}
		}
    }
}
