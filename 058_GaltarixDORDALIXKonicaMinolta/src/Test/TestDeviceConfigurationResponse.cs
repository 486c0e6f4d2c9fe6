using System;
using System.Collections.Generic;
using Galtarix.DORDALIX.DataModel.WCF.Client;
using Galtarix.DORDALIX.DataModel.WCF.Devices;
using Galtarix.DORDALIX.MFP.Server.Common.DataModel;

namespace Galtarix.DORDALIX.KonicaMinolta.Test
{
    /// <summary>
    /// Helper for sending a random number of buttons on the device configuration request.
    /// Eases testing of new clients.
    /// </summary>
    public class TestDeviceConfigurationResponse : DeviceConfigurationResponse
    {
        /// <summary>
        /// Add random buttons to the response.
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        public static TestDeviceConfigurationResponse GetResponse(DeviceConfigurationRequest request)
        {
            TestDeviceConfigurationResponse response = new TestDeviceConfigurationResponse();
            response.AllowLogon = true;
            response.Buttons = TestDeviceConfigurationResponse.CreateRandomButtons();
            response.DeviceInfo = request.DeviceInfo;
            response.ErrorCode = 0;
            response.ErrorMessage = "";
            response.IsLicensed = true;
            // The session ID is the device ID followed by the current local time as text, so two
            // requests from one device within the same second get the same ID.
            response.SessionID = request.DeviceInfo.DeviceID + DateTime.Now.ToString();
            return response;
        }

        private TestDeviceConfigurationResponse() : base()
        {                        
        }

        /// <summary>
        /// Creates a random number of buttons and displays them for use.
        /// </summary>
        /// <returns></returns>
        private static List<ClientButton> CreateRandomButtons()
        {
            List<ClientButton> buttons = new List<ClientButton>();
            // A new unseeded Random is made on each call; calls close together can get the same
            // seed and so the same count.
            Random generator = new Random();
            // The upper bound is exclusive, so between 1 and 3 buttons are created.
            var buttonNum = generator.Next(1, 4);

            for (int i = 0; i < buttonNum; i++)
            {
                ClientButton button = new ClientButton();
                // Button IDs are the loop index, giving "0", "1", "2".
                button.ButtonID = i.ToString();
                button.IconUri = "";
                button.Name = "Button " + i;
                button.ShowNotification = true;
                buttons.Add(button);
            }
            return buttons;
        }
    }
}
