/*
 * DataContract collection of MCPServer items built directly on List rather than on BaseCollection.
 */
using DalsaTix.Core.Model;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Integration.MCP
{
    [CollectionDataContract]
    public class MCPServerCollection : List<MCPServer>
    {
    }
}
