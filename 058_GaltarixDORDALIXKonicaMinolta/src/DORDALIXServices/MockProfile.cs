/*
 * Builds a Profile that allows logon and carries a small random set of shortcuts, each given a new
 * Guid and a name taken from its loop index.
 */
using Galtarix.DORDALIX.DataModel.Common.Setup;
using Galtarix.DORDALIX.KonicaMinolta.ResourceSet;
using Galtarix.DORDALIX.KonicaMinolta.Screens;
using Galtarix.DORDALIX.KonicaMinolta.Utility;
using Galtarix.DORDALIX.MFP.Server.Common.DataModel;
using System;
using System.Collections.Generic;

namespace Galtarix.DORDALIX.KonicaMinolta.DORDALIXServices
{
    public class MockProfile
    {
        public static Profile CreateMockProfile()
        {
            Profile profile = new Profile();
            profile.AllowLogon = true;
            // The shortcut list is built again on every call, so two mock profiles can differ in
            // shortcut count and get different GlobalIDs.
            profile.AssociatedShortcuts = GetShortcuts("");
            return profile;
        }
        private static System.Collections.Generic.IList<Shortcut> GetShortcuts(string formTypeName)
        {
            Random rnd = new Random();
            // Next's upper bound is exclusive, so count is 1 or 2, producing Shortcut0 alone or
            // Shortcut0 and Shortcut1.
            int count = rnd.Next(1, 3);
            List<Shortcut> shortcuts = new List<Shortcut>();

            for (int i = 0; i < count; i++)
            {
                Shortcut shortcut = new Shortcut();
                shortcut.GlobalID = Guid.NewGuid();
                shortcut.Name = "Shortcut" + i;
                shortcuts.Add(shortcut);
            }

            return shortcuts;
        }
       
    }
}
