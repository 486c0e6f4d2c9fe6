/*
 * Merges export entries that bundle alert, target and event definitions, skipping duplicates.
 * AddUniqueData picks the Id to compare from the artifact type, while AddUniqueDataItem always
 * compares alert definition Ids.
 */
namespace DalsaTix.Core.Model.BusinessEvents
{
    using Agility.Common.Validation;
    using DalsaTix.Core.Model.Enumerations;

    /// <summary>
    /// Contains a collection of ExportTargetsAndEvents 
    /// </summary>
    public class ExportTargetsAndEventsCollection : BaseCollection<ExportTargetsAndEvents>
	{
		/// <summary>
		/// Adds each incoming entry unless an existing one shares the Id chosen by artifactType, so
		/// later duplicates within the input are skipped as well.
		/// </summary>
		public void AddUniqueData(ExportTargetsAndEventsCollection exportTargetsAndEventsCollection, SpaPackageArtifactType artifactType)
		{
			ArgumentValidator.ValidateForNotNull("exportTargetsAndEventsCollection", exportTargetsAndEventsCollection);

			foreach (ExportTargetsAndEvents exportTargetsAndEvents in exportTargetsAndEventsCollection)
			{

				// An artifactType other than Alert, Target or Event matches no case, so nothing is
				// added. For example, with Target, two entries that share
				// TargetDefinition.Identity.Id but have different alert Ids keep only the first.
				switch (artifactType)
				{
					case SpaPackageArtifactType.Alert:
						if (this.Find(ep => ep.AlertDefinitionData.Identity.Id == exportTargetsAndEvents.AlertDefinitionData.Identity.Id) == null)
						{
							this.Add(exportTargetsAndEvents);
						}
						break;
					case SpaPackageArtifactType.Target:
						
						if (this.Find(ep => ep.TargetDefinition.Identity.Id == exportTargetsAndEvents.TargetDefinition.Identity.Id) == null)
						{
							this.Add(exportTargetsAndEvents);
						}                                               
						break;
					case SpaPackageArtifactType.Event:
						if (this.Find(ep => ep.EventDefinition.Identity.Id == exportTargetsAndEvents.EventDefinition.Identity.Id) == null)
						{
							this.Add(exportTargetsAndEvents);
						}
						break;
				}
			}
		}

		/// <summary>
		/// Compares only AlertDefinitionData.Identity.Id, whatever kind of artifact the entry
		/// carries.
		/// </summary>
		public void AddUniqueDataItem(ExportTargetsAndEvents exportTargetsAndEvents)
		{
			ArgumentValidator.ValidateForNotNull("exportTargetsAndEvents", exportTargetsAndEvents);

				if (this.Find(ep => ep.AlertDefinitionData.Identity.Id == exportTargetsAndEvents.AlertDefinitionData.Identity.Id) == null)
						{
							this.Add(exportTargetsAndEvents);
						}
				
	}


	}
}
