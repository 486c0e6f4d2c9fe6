/*
 * Keeps a list of LogOnProtocol values and turns them into one comma-separated string of their
 * numbers.
 */
namespace DalsaTix.Core.Model.Authentication {
  using System;
  using System.Linq;
  using System.Diagnostics.CodeAnalysis;
  using System.Globalization;
  using DalsaTix.Core.Model.Enumerations;

  public class LogOnProtocolCollection : BaseCollection<LogOnProtocol> {
    [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "This is ok as per designed")]
    public string GetCommaSeparatedEnumValues() {
      // Each item is cast to Int16 and formatted in invariant culture, so values 1 and 3 give "1,
      // 3", and an empty collection gives an empty string.
      return String.Join(", ", this.Select(s => ((Int16)s).ToString(CultureInfo.InvariantCulture)));
    }
  }
}
