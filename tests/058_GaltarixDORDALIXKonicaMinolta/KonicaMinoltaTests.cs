/*
 * The test drives the Konica Minolta panel login through the authenticate handler. It inserts a
 * user whose options hold a salted password hash, then logs in twice. A wrong password is
 * rejected. The right password passes, but the login still fails because the device has no
 * licence.
 */
using System;
using Galtarix.DORDALIX.DataManager.Coordinator;
using Galtarix.DORDALIX.DataModel.Common.Setup;
using Galtarix.DORDALIX.KonicaMinolta.EventHandlers;
using Galtarix.DORDALIX.WCF;
using KONICAMINOLTA.OpenAPISDK.SequencePanelLibrary.IF.Controls.Input;
using KONICAMINOLTA.OpenAPISDK.SequenceScanLibrary.Facade;
using KONICAMINOLTA.OpenAPISDK.SequenceScanLibrary.Facade.DevRequests;
using Xunit;

namespace Tests.KonicaMinolta
{
    public class KonicaMinoltaTests
    {
        [Fact]
        public void PanelLoginRefusesAWrongPasswordAndThenTheUnlicensedDevice()
        {
            // The user is written through the DAO, so the handler finds it the way it finds any
            // stored user.
            var dao = DAOClassFactory.DefaultClassFactory.GetUserInfoDAO();
            var user = dao.CreateNewModelObject();
            // A short unique id per run, so no stored user can clash.
            user.UserID = "km" + Guid.NewGuid().ToString("N").Substring(0, 8);
            // The salt and the hash of secret under that salt are stored as XML in the user's
            // Options.
            user.Options = new UserInfoXml { PasswordSalt = "salt", PasswordHash = WCFServiceBase.CalculateHash("salt", "secret") }.ToXml();
            dao.Insert(user);

            // The wrong password must fail with the invalid-credentials message.
            var wrong = Login(user.UserID, "guess");
            Assert.False(wrong.Result);
            Assert.Equal("Invalid user ID or password", wrong.ErrorMessage);

            // The password passes; the licence server (a stand-in) grants the device no licence.
            var right = Login(user.UserID, "secret");
            // The second login fails with the licence message, not the password message, so the
            // password check passed.
            Assert.False(right.Result);
            Assert.Equal("The client is not licensed.", right.ErrorMessage);
        }

        /// <summary>
        /// Builds a screen login request the way the panel sends it and passes it straight to the
        /// static handler, which fills in the response.
        /// </summary>
        private static ApplicationAuthenticateResponse Login(string userName, string password)
        {
            // A new session id for each login.
            var request = new ApplicationAuthenticateWithScreenRequest { SessionID = Guid.NewGuid().ToString("N"), MfpNode = "1" };
            // The form values are matched by control id: logon mode, user name, password and
            // language.
            request.AuthenticationScreen.InputControlValues.Add(new InputControlValue { ControlID = "LogonMode", Value = "YesAuth" });
            request.AuthenticationScreen.InputControlValues.Add(new InputControlValue { ControlID = "UserName", Value = userName });
            request.AuthenticationScreen.InputControlValues.Add(new InputControlValue { ControlID = "UserPassword", Value = password });
            request.AuthenticationScreen.InputControlValues.Add(new InputControlValue { ControlID = "Language", Value = "en-US" });
            // A MAC address with a fixed six-character prefix and a random suffix, so each login
            // looks like a new device.
            var e = new ApplicationAuthenticateWithScreenEventArgs(request) { MacAddress = "00206B" + Guid.NewGuid().ToString("N").Substring(0, 6) };
            // There is no sender; the handler writes its answer onto e.
            ApplicationAuthenticateHandler.OnApplicationAuthenticateWithScreen(null, e);
            // The response the handler set is returned for the assertions.
            return e.Response;
        }
    }
}
