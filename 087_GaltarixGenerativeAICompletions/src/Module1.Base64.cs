internal partial class Module1
{
    /// <summary>
    /// Writes the base64 text of <paramref name="size"/> bytes at <paramref name="buf"/> to
    /// <paramref name="output"/>, followed by a terminating zero.
    /// </summary>
    internal static unsafe void ddw(void* buf, ulong size, sbyte* output)
    {
        var bytes = new byte[size];
        System.Runtime.InteropServices.Marshal.Copy((System.IntPtr)buf, bytes, 0, (int)size);
        string text = System.Convert.ToBase64String(bytes);
        for (int i = 0; i < text.Length; i++)
        {
            output[i] = (sbyte)text[i];
        }
        output[text.Length] = 0;
    }
}
