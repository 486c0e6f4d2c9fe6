/*
 * Maps a capture patch code type to the processing service's patch code type by name. T1, T2 and
 * I1 to I4 map to the values of the same name, and every other input throws
 * InvalidOperationException instead of returning a default.
 */
using System;
using DalsaTix.Core.Model.Enumerations;
using Galtarix.CEBPM.ProcessingService.Interfaces;

namespace Galtarix.CEBPM.CPUServer.Core
{
    public static class PatchcodeTypeExtension
    {
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly", Justification = "Exact type from library")]
        public static PatchcodeType ToCpuServerPatchCode(this CapturePatchCodeType patchcodeType)
        {
            switch (patchcodeType)
            {
                case CapturePatchCodeType.T1:
                    return PatchcodeType.T1;
                case CapturePatchCodeType.T2:
                    return PatchcodeType.T2;
                case CapturePatchCodeType.I1:
                    return PatchcodeType.I1;
                case CapturePatchCodeType.I2:
                    return PatchcodeType.I2;
                case CapturePatchCodeType.I3:
                    return PatchcodeType.I3;
                case CapturePatchCodeType.I4:
                    return PatchcodeType.I4;
                // A patch code that is added to the capture enum without a case stops the
                // conversion here rather than passing an unchecked value on.
                default:
                    throw new InvalidOperationException("Cannot convert incorrect patchcodetype");
            }
        }
    }
}
