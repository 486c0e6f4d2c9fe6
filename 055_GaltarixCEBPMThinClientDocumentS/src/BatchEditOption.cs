using System;

namespace Galtarix.CEBPM.ThinClient.DocumentServices
{
    /// <summary>
    /// Bit flags; All sets every bit up to 0x4000, so it also covers options added later.
    /// </summary>
    [Flags]
    internal enum BatchEditOption
    {
        None = 0x00,
        Create = 0x1, //To check create option
        Read = 0x2, //To check read option
        Update = 0x4, //To check update option
        Delete = 0x8, //To check delete option
        Move = 0x10,//To check move option

        All = 0x7FFF
    }
}
