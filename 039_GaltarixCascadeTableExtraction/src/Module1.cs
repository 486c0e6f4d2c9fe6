// Stand-in for the native entry points of the table-extraction engine, which this mixed-mode
// assembly links in and which are not in the tree: the settings live in managed tables keyed by
// the id at the start of each native block.
using System.Collections.Generic;
using System.Runtime.InteropServices;

internal partial class Module1
{
    private static readonly Dictionary<int, bool> OptimizeThresholdsById = new Dictionary<int, bool>();
    private static readonly Dictionary<int, bool> HasRowHeadersById = new Dictionary<int, bool>();
    private static readonly Dictionary<int, float> ThresholdById = new Dictionary<int, float>();

    internal static void bii(int settings)
    {
        // the settings are kept as they are set; there is no file to write them to
    }

    internal static bool bij(int settings)
    {
        return OptimizeThresholdsById.TryGetValue(settings, out var value) && value;
    }

    internal static void bik(int settings, bool value)
    {
        OptimizeThresholdsById[settings] = value;
    }

    internal static bool bjf(int settings)
    {
        return HasRowHeadersById.TryGetValue(settings, out var value) && value;
    }

    internal static void bjg(int settings, bool value)
    {
        HasRowHeadersById[settings] = value;
    }

    internal static float bjh(int settings)
    {
        return ThresholdById.TryGetValue(settings, out var value) ? value : 0f;
    }

    internal static void bji(int settings, float value)
    {
        ThresholdById[settings] = value;
    }

    internal static uint bjn(int settings)
    {
        // no column labels are ever trained here
        return 0u;
    }

    internal static void aou(uint handle)
    {
        // the managed tables hold no native handles to release
    }

    internal static unsafe void @delete(void* block, uint size)
    {
        Marshal.FreeHGlobal((System.IntPtr)block);
    }
}
