/*
 * Declares a class holding no state, whose only member is an empty parameterless constructor.
 */
namespace DalsaTix.Core.Model.Integration.SourceControl
{
	public class SourceControlCommunicator
    {
		public SourceControlCommunicator()
        {

        }
    }
}
