using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Processes;

namespace DalsaTix.Core.ImportExport
{
	public partial class ProcessDocumentExporter
	{
		/// <summary>
		/// Adds to associatedMaps every map that the given map uses (its child maps) and that is
		/// not in the list yet. Maps deeper down are reached when the caller documents each child
		/// map in turn.
		/// </summary>
		private void GetAssociatedChildMaps(ProcessIdentityCollection associatedMaps, ProcessIdentity process, AssociatedMapDocument associatedMapDocument)
		{
			if (associatedMapDocument == AssociatedMapDocument.None)
			{
				return;
			}
			ProcessDependencies dependencies = new ProcessReader().GetMapDependencies(process);
			if (dependencies == null || dependencies.UsesMaps == null)
			{
				return;
			}
			foreach (ProcessAssociation association in dependencies.UsesMaps)
			{
				ProcessIdentity childMap = association.AssociatedProcess;
				if (childMap != null && childMap.Id != process.Id && !AlreadyAvailable(associatedMaps, childMap.Id))
				{
					associatedMaps.Add(childMap);
				}
			}
		}
	}
}
