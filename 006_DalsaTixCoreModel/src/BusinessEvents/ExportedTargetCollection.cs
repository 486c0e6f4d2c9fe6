namespace DalsaTix.Core.Model.BusinessEvents
{
    using Agility.Common.Validation;

    /// <summary>
    /// Contains a collection of ExportedTarget 
    /// </summary>
    public class ExportedTargetCollection : BaseCollection<ExportedTarget>
	{
		/// <summary>
		/// Throws on a null source; duplicates are found by FileName alone, with case-sensitive
		/// equality, so the XML is not compared.
		/// </summary>
		public void AddUniqueData(ExportedTargetCollection exportedTargetCollection)
		{
			ArgumentValidator.ValidateForNotNull("exportedTargetCollection", exportedTargetCollection);

			foreach (ExportedTarget exportedTarget in exportedTargetCollection)
			{
				//If no such element is there, add the element into list
				if (this.Find(ep => ep.FileName == exportedTarget.FileName) == null)
				{
					this.Add(exportedTarget);
				}
			}
		}

		/// <summary>
		/// Throws on null; an item whose FileName already exists is dropped, keeping the first one.
		/// </summary>
		public void AddUniqueDataItem(ExportedTarget exportedTarget)
		{
			ArgumentValidator.ValidateForNotNull("exportedTarget", exportedTarget);


			//If no such element is there, add the element into list
			if (this.Find(ep => ep.FileName == exportedTarget.FileName) == null)
			{
				this.Add(exportedTarget);

			}
		}
    }
}
