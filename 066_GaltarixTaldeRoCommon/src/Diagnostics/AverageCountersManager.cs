using System.Collections.Generic;
using Galtarix.TaldeRo.Common.EnumStrings;

namespace Galtarix.TaldeRo.Common.Diagnostics
{
  /// <summary>
  /// Keeps the running averages of the export service's average counters (pages per document,
  /// documents) for this process: each value inserted is one sample of its counter.
  /// </summary>
  public sealed class AverageCountersManager
  {
    private static readonly AverageCountersManager instance = new AverageCountersManager();

    private readonly object syncRoot = new object();

    private readonly Dictionary<PerformanceCounterString, long> totals = new Dictionary<PerformanceCounterString, long>();

    private readonly Dictionary<PerformanceCounterString, long> samples = new Dictionary<PerformanceCounterString, long>();

    private AverageCountersManager()
    {
    }

    /// <summary>Gets the one manager of this process.</summary>
    /// <returns>The manager.</returns>
    public static AverageCountersManager GetInstance()
    {
      return instance;
    }

    /// <summary>Adds one sample with the given value to the counter.</summary>
    /// <param name="counterName">The average counter.</param>
    /// <param name="value">The sample's value.</param>
    public void InsertCounterValue(PerformanceCounterString counterName, long value)
    {
      lock (syncRoot)
      {
        long total;
        long count;
        totals.TryGetValue(counterName, out total);
        samples.TryGetValue(counterName, out count);
        totals[counterName] = total + value;
        samples[counterName] = count + 1;
      }
    }

    /// <summary>Adds one sample of value 1 to the counter.</summary>
    /// <param name="counterName">The average counter.</param>
    public void IncrementCounter(PerformanceCounterString counterName)
    {
      InsertCounterValue(counterName, 1);
    }
  }
}
