using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;

using Agility.Common.Validation;

namespace DalsaTix.Core.Model.Processes
{
	[SuppressMessage("Microsoft.Design", "CA1034:NestedTypesShouldNotBeVisible")]
	[CollectionDataContract]
	public class ExportedProcessCollection : BaseCollection<ExportedProcess>
	{
		/// <summary>
		/// Merges another collection's entries in their iteration order.
		/// </summary>
		public void AddUniqueData(ExportedProcessCollection exportedProcessCollection)
		{
			ArgumentValidator.ValidateForNotNull("exportedProcessCollection", exportedProcessCollection);
			foreach (ExportedProcess exportedProcess in exportedProcessCollection)
			{
				// Skipped when either the file name or the process id is already present, so a
				// later entry never replaces an earlier one, and duplicates within the incoming
				// collection are dropped too.
				if ((Find(ep => ep.FileName == exportedProcess.FileName) == null) && (Find(ep => ep.Process.Id == exportedProcess.Process.Id) == null)) { Add(exportedProcess); }
			}
		}

		public void AddUniqueDataItem(ExportedProcess exportedProcess)
		{
			ArgumentValidator.ValidateForNotNull("exportedProcess", exportedProcess);
			// Only the file name is checked, so a process already present under another file name
			// can still be added.
			if ((Find(ep => ep.FileName == exportedProcess.FileName) == null)) { Add(exportedProcess); }
		}
	}
}
