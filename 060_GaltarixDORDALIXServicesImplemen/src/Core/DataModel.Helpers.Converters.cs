/*
 * Maps device information between the stored Device record and the ClientDevice that clients send,
 * and builds a ClientDevice from a Java MFP request. A new Device takes its identity from the
 * client's data, and records when it was seen. The Java path always marks the device as an MFP,
 * whatever the request says. Converting a stored device back drops the fields that only the record
 * has.
 */
using System;
using Galtarix.DORDALIX.DataModel.Common.Setup;
using Galtarix.DORDALIX.DataModel.WCF.Legacy.Request;

namespace Galtarix.DORDALIX.DataModel.Helpers.Converters
{
    /// <summary>
    /// Between a registered device and the device information a client sends.
    /// </summary>
    public static class DeviceConverter
    {
        /// <summary>
        /// A new (unregistered) device from the information its client sent.
        /// </summary>
        public static Device Convert(ClientDevice info)
        {
            // A null or empty DeviceID falls back to the MAC address, so a client that sends only
            // "aa-bb" as its MAC gets DeviceID "aa-bb". IsMobile is derived from DeviceType, and
            // AccessedTime is stamped in UTC at conversion time. A null info throws
            // NullReferenceException.
            return new Device
            {
                DeviceID = string.IsNullOrEmpty(info.DeviceID) ? info.DeviceMac : info.DeviceID,
                DeviceType = info.DeviceType,
                IsMobile = info.DeviceType == DeviceType.Mobile,
                Vendor = info.DeviceVendor,
                Model = info.DeviceModel,
                DeviceName = info.DeviceName,
                HostName = info.DeviceHostname,
                MacAddress = info.DeviceMac,
                IPAddress = info.DeviceIP,
                LicenseModel = info.LicenseModel,
                AccessedTime = DateTime.UtcNow,
            };
        }

        public static ClientDevice Convert(Device device)
        {
            // A null device gives null. ClientVersion is not set because the Device record has no
            // such member here.
            return device == null ? null : new ClientDevice
            {
                DeviceID = device.DeviceID,
                DeviceType = device.DeviceType,
                DeviceVendor = device.Vendor,
                DeviceModel = device.Model,
                DeviceName = device.DeviceName,
                DeviceHostname = device.HostName,
                DeviceMac = device.MacAddress,
                DeviceIP = device.IPAddress,
                LicenseModel = device.LicenseModel,
            };
        }

        /// <summary>
        /// The device information of a request from a Java MFP client.
        /// </summary>
        public static ClientDevice Convert(JavaMfpRequest request)
        {
            // DeviceType is fixed to MFP rather than read from the request; ClientVersion is
            // carried over from the request.
            return new ClientDevice
            {
                DeviceID = request.DeviceID,
                DeviceType = DeviceType.MFP,
                DeviceVendor = request.DeviceVendor,
                DeviceModel = request.DeviceModel,
                DeviceName = request.DeviceName,
                DeviceHostname = request.DeviceHostname,
                DeviceMac = request.DeviceMac,
                DeviceIP = request.DeviceIP,
                ClientVersion = request.ClientVersion,
                LicenseModel = request.LicenseModel,
            };
        }
    }
}
