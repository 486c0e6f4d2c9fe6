namespace DalsaTix.Core.Model.BusinessEvents
{
    using Agility.Common.Validation;

    /// <summary>
    /// Contains a collection of ExportedAlert 
    /// </summary>
    public class ExportedAlertCollection : BaseCollection<ExportedAlert>
	{
		/// <summary>
		/// Throws on a null source; items matching an existing FileName with case-sensitive
		/// equality, including earlier items from the same source, are skipped.
		/// </summary>
		public void AddUniqueData(ExportedAlertCollection exportedAlertCollection)
		{
			ArgumentValidator.ValidateForNotNull("exportedAlertCollection", exportedAlertCollection);

			foreach (ExportedAlert exportedAlert in exportedAlertCollection)
			{
				//If no such element is there, add the element into list
				if (this.Find(ep => ep.FileName == exportedAlert.FileName) == null)
				{
					this.Add(exportedAlert);
				}
			}
		}

		/// <summary>
		/// Throws on null; an item is added only when no entry shares its FileName, so the first
		/// one kept wins.
		/// </summary>
		public void AddUniqueDataItem(ExportedAlert exportedAlert)
		{
			ArgumentValidator.ValidateForNotNull("exportedAlert", exportedAlert);


			//If no such element is there, add the element into list
			if (this.Find(ep => ep.FileName == exportedAlert.FileName) == null)
			{
				this.Add(exportedAlert);

			}
		}
    }
}
