/*
 * Decides whether a job's chosen form type is a loose-pages type, returning that form type's
 * qualified name if so and an empty string otherwise. One entry point starts from a submit
 * request's button and posted fields, the other from a stored shortcut's saved options. Both find
 * the destination, require the one destination type identified by a fixed GUID string, read the
 * field named Internal:Form Type and pass its value to IsLoosePages, which checks it against the
 * form types retrieved from the interface manager.
 */
namespace Galtarix.DORDALIX.Services.Implementation.Helper
{
    using Galtarix.Common.Destinations;
    using Galtarix.Common.Destinations.CMIS;
    using Galtarix.Common.Destinations.GaltarixCapture;
    using Galtarix.Common.Utils.Collections;
    using Galtarix.DORDALIX;
    using Galtarix.DORDALIX.DataManager.Coordinator;
    using Galtarix.DORDALIX.DataManager.Interfaces;
    using Galtarix.DORDALIX.DataModel.Common;
    using Galtarix.DORDALIX.DataModel.Common.Setup;
    using Galtarix.DORDALIX.DataModel.Helpers;
    using Galtarix.DORDALIX.DataModel.WCF.Administrative;
    using Galtarix.DORDALIX.DataModel.WCF.Client;
    using Galtarix.DORDALIX.DataModel.WCF.Thinclient;
    using Galtarix.DORDALIX.Destinations.Coversheet;
    using Galtarix.DORDALIX.DataModel.Common.Settings;
    using Galtarix.DORDALIXLib;
    using System;
    using System.Collections.Generic;
    using System.Linq;

    public class FormTypeValidation
    {
        /// <summary>
        /// Loads every form type on each call and matches by qualified name. FirstOrDefault gives null
        /// when none matches, and the null check after it then returns false.
        /// </summary>
        private static bool IsLoosePages(string formTypeName)
        {
            // A new interface manager is created on each call; this method keeps no form types
            // between calls.
            IKFSInterfaceManager interfaceManager = new DORDALIXInterfaceManager();
            IKFSInterface dordalixInterface = interfaceManager.DORDALIXInterface;
            IKFSFormTypeManager formTypeManager = dordalixInterface.FormTypeManager;
            IList<IKFSFormType> formTypes = formTypeManager.RetrieveAllFormTypes();

            IKFSFormType formType = 
                formTypes.FirstOrDefault<IKFSFormType>(
                    delegate(IKFSFormType a) { 
                        // A form type's qualified name is built from its form type name and batch
                        // class name, and must equal formTypeName exactly, including case.
                        return GaltarixCaptureDestination.QualifiedFormTypeName(a.FormTypeName, a.BatchClassName) == formTypeName; 
                    }
                );

            if (!(formType is null))
                return formType.IsLoosePages;
            return false;

        }

        /// <summary>
        /// Looks up the destination from the button: context 2 means a destination ID, context 1 a
        /// shortcut ID. Any other context, or a missing shortcut, leaves the destination null and the result is empty.
        /// </summary>
        public static string GetLoosePagesFormTypeOnSubmit(JobSubmitRequest request)
        {
            ClientButton clientButton = request.Button;
            IDestinationDAO destinationDAO = DAOClassFactory.DefaultClassFactory.GetDestinationDAO();
            IShortcutDAO shortcutDAO = DAOClassFactory.DefaultClassFactory.GetShortcutDAO();
            Destination destination = null;
            Shortcut shortcut = null;
            if (clientButton.ButtonContext == 2)
            {
                destination = destinationDAO.Get(clientButton.ButtonID);
            }
            else if (clientButton.ButtonContext == 1)
            {
                shortcut = shortcutDAO.Get(clientButton.ButtonID);
                destination = shortcut?.Destination;
            }
            // Only that one destination type is examined for the form type field; a null or empty
            // field list returns empty without loading any form types.
            if (destination != null && destination.UniqueTypeName == "{2928510F-A5BD-4919-A840-35E9661E1F63}" && request.Fields != null && request.Fields.Count > 0)
            {
                // Fields are looked up by Name, so the form type field is found wherever it sits
                // in the list.
                KeyedList<string, AdminDestinationField> keyedList = new KeyedList<string, AdminDestinationField>(request.Fields, (AdminDestinationField a) => a.Name);
                if (keyedList.ContainsKey("Internal:Form Type"))
                {
                    AdminDestinationField adminDestinationField = keyedList["Internal:Form Type"];
                    // The field's value is taken as the qualified form type name; exceptions while
                    // loading form types are not caught here and reach the caller.
                    bool isLoosePages = IsLoosePages(adminDestinationField.Value.Value);
                    if (isLoosePages)
                    {
                        // A form type that exists but is not loose pages falls through to the
                        // empty result, the same as one that is not found.
                        return adminDestinationField.Value.Value;
                    }
                }
            }
            return String.Empty;
        }

        public static string GetLoosePagesFormTypeOnSetDocumentAttributes(string shortcutID)
        {
            IShortcutDAO shortcutDAO = DAOClassFactory.DefaultClassFactory.GetShortcutDAO();
            Shortcut shortcut = shortcutDAO.Get(shortcutID);
            // An unknown shortcut ID gives an empty result.
            if (shortcut != null)
            {
                ShortcutOptionsXml shortcutOptionsXml = shortcut.ShortcutOptions;
                if (shortcut.Destination.UniqueTypeName == "{2928510F-A5BD-4919-A840-35E9661E1F63}")
                {
                    // This path reads the fields saved in the shortcut's options instead of values
                    // posted with a request.
                    KeyedList<string, DestinationField> keyedList = new KeyedList<string, DestinationField>(shortcutOptionsXml.Fields, (DestinationField a) => a.Name);
                    if (keyedList.ContainsKey("Internal:Form Type"))
                    {
                        DestinationField destinationField = keyedList["Internal:Form Type"];
                        // Unlike the submit path, a failed form type lookup here is
                        // swallowed and yields an empty string.
                        try
                        {
                            bool isLoosePages = IsLoosePages(destinationField.Value.Value);
                            if (isLoosePages)
                            {
                                return destinationField.Value.Value;
                            }
                        }
                        catch (Exception)
                        { 
                            // If getting form type exception we just ignore it and return empty string
                        }
                    }
                }
            }
            return String.Empty;
        }
    }
}
