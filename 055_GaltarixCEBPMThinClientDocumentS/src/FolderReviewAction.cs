/*
 * Four review actions, numbered 0 to 3 in declaration order. Every other name is an alias; for
 * example, CommitFolder equals Valid (2).
 */
namespace Galtarix.CEBPM.ThinClient.DocumentServices
{
	public enum FolderReviewAction
	{
		OverrideProblem,
		RestoreProblem,
		Valid,
		Invalid,
		SetReviewValid = Valid,
		SetReviewInvalid = Invalid,
		Override = OverrideProblem,
		Restore = RestoreProblem,
		CommitFolder = Valid,
		ForceValid = OverrideProblem,
		InvalidFolder = Invalid,
	}
}
