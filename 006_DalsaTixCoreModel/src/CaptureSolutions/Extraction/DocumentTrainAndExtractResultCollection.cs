
/*
 * Typed BaseCollection of DocumentTrainAndExtractResult items, with no members of its own.
 */
namespace DalsaTix.Core.Model.CaptureSolutions.Extraction
{
	public class DocumentTrainAndExtractResultCollection : BaseCollection<DocumentTrainAndExtractResult>
	{
	}
}
