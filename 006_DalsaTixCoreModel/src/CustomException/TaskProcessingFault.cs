/*
 * A data-contract fault type whose constructor passes reason and details unchanged to
 * TransformationServerFault.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.CustomException
{
    [DataContract]
    public class TaskProcessingFault : TransformationServerFault
    {
        public TaskProcessingFault(string reason, string details)
            : base(reason, details)
        {

        }
    }
}
