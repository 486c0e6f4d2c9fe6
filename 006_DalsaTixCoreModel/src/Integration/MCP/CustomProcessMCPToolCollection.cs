using System.Collections.Generic;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Integration.MCP
{
  /// <summary>
  /// Custom process MCP tools
  /// </summary>
  [CollectionDataContract]
  public class CustomProcessMCPToolCollection: List<CustomProcessMCPTool>
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="CustomProcessMCPToolCollection"/> class.
    /// </summary>
    public CustomProcessMCPToolCollection()
    {
    }
  }
}
