using System;
using System.Collections.Generic;
using System.Linq;

namespace Galtarix.CEBPM.ThinClient.DocumentServices.Caching
{
  /// <summary>
  /// Formatter used to format keys as Guids.
  /// Input that can be successfully parsed as a Guid is returned in standard Guid format, 
  /// while other strings are returned unchanged.
  /// </summary>
  public class GuidFormatter : IStringFormatter
  {
    /*
     * Implements IStringFormatter.Format(string)
     * See IStringFormatter interface for details. 
     */
    public string Format(string input)
    {
      Guid result;
      // Spellings of a Guid that TryParse accepts (braces, upper case) all come out in the same
      // lower-case hyphenated form; non-Guid strings such as "abc" pass through unchanged.
      return Guid.TryParse(input, out result) ? result.ToString() : input;
    }

    /*
     * Implements IStringFormatter.Format(ICollection<string>)
     * See IStringFormatter interface for details. 
     */
    public ICollection<string> Format(ICollection<string> inputs)
    {
      return inputs.Select(Format).ToList();
    }
  }
}
