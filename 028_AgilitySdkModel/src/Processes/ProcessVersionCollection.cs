using System.Xml.Schema;
using System.Runtime.Serialization;
using Agility.Sdk.Model;

using Agility.Sdk.Model;

namespace Agility.Sdk.Model.Processes
{
	/// <summary>
	/// Collection specialized for holding only ProcessVersion objects.
	/// </summary>
	[CollectionDataContract(Namespace = "http://www.galtarix.com/agility/services/sdk")] 
	public class ProcessVersionCollection : BaseCollection<ProcessVersion, DalsaTix.Core.Model.Processes.ProcessVersion>
    {
        /// <summary>
        /// Creates an instance of the collection.
        /// </summary>
        public ProcessVersionCollection() : base()
        {
        }
    }
}
