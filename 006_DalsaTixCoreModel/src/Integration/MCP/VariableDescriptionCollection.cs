/*
 * DataContract list of VariableDescription entries, built directly on List rather than on
 * BaseCollection.
 */
using DalsaTix.Core.Model;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Integration.MCP
{
    [CollectionDataContract]
    public class VariableDescriptionCollection : List<VariableDescription>
    {
    }
}
