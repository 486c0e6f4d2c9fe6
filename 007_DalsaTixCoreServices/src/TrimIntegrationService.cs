using System;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.ServiceModel;
using System.Web;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.CustomAttributes;
using System.ServiceModel.Activation;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Factories;
using Agility.Common.Validation;
using DalsaTix.Core.Server;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Integration;
using DalsaTix.Core.Model.Interfaces.Integration;
using DalsaTix.Core.Model.Interfaces.Services;
using DalsaTix.Core.Model.Users;

namespace DalsaTix.Core.Services
{
    using Exception = System.Exception;
    /// <summary>
    /// This class implements the service interface.
    /// </summary>
    [AspNetCompatibilityRequirements(RequirementsMode = AspNetCompatibilityRequirementsMode.Allowed)]
    public class TrimIntegrationService : DefaultServiceBehavior, ITrimIntegrationService
    {
        /// <summary>
        /// Characters that are replaced in document titles before writing to disk
        /// </summary>
        private static char[] specialCharacters = new char[] { '\\', '?', '/', ':', '*', '"', '<', '>', '|', '%', '#', '&', '(', ')', '+', '$', '£', '€', '^', '-', '{', '}', '@', '~', ',', ';', '!', '`', '=' };

        /// <summary>
        /// Replacement character for special characters
        /// </summary>
        private static char blankChar = '_';

        /// <summary>
        /// Default constructor
        /// </summary>
        public TrimIntegrationService()
        {
        }

        /// <summary>
        /// This method creates the folder of type main folder or sub folder for given metadata. 
        /// </summary>
        /// <param name="sessionId">Session id of the recently logged in account</param>
        /// <param name="relativePath">Relative path name of the parent folder</param>
        /// <param name="mainfolderTitle">Main folder title</param>
        /// <param name="folderTitle">Folder title</param>
        /// <param name="recordType">Trim Record Type</param>
        /// <param name="documentFields">DocumentFields used to update metdata for the provided record</param>
        /// <param name="integrationSiteIdentity">IntegrationSite identity</param>
        /// <param name="ignoreMetadataUpdateFailures">Boolean - Specficies if metadata update failure should be ignored</param>
        /// <returns>Created Folder URI</returns>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "mainfolder", Justification = "Required")]
        public string CreateFolder(string sessionId, IntegrationSiteIdentity integrationSiteIdentity, string relativePath, string mainfolderTitle, string folderTitle, string recordType, DocumentFieldCollection documentFields, bool ignoreMetadataUpdateFailures)
        {
            try
            {
                ArgumentValidator.ValidateForNotNull("IntegrationSiteIdentity", integrationSiteIdentity);
                ArgumentValidator.ValidateStringForNotNullOrEmpty("IntegrationSiteId", integrationSiteIdentity.Id);
                ArgumentValidator.ValidateStringForNotNullOrEmpty("folderTitle", folderTitle);

                this.ValidateSession(sessionId);
                IntegrationSite site = this.GetTrimSite(sessionId, integrationSiteIdentity);

                if (!string.IsNullOrEmpty(site.WebServiceUrl))
                {
                    WhitelistValidator.ValidateForServiceUrlWhitelist(site.WebServiceUrl);
                }

                string dataSetId = site.IntegrationSiteSettings[0].Value;
                using (TrimServiceChannelFactory<ITrimCommunicatorService> factory = TrimServiceCommunicator.CreateTrimServiceChannelFactory(site.WebServiceUrl))
                {
                    ITrimCommunicatorService channel = factory.CreateChannel();

                    if (string.IsNullOrEmpty(relativePath))
                    {
                        return channel.CreateFolder(dataSetId, integrationSiteIdentity.Location, mainfolderTitle, folderTitle, recordType, documentFields, ignoreMetadataUpdateFailures);
                    }
                    else
                    {
                        return channel.CreateFolder(dataSetId, integrationSiteIdentity.Location + " - " + relativePath, mainfolderTitle, folderTitle, recordType, documentFields, ignoreMetadataUpdateFailures);
                    }
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// This method adds the document to ObjectWeb Trim API.
        /// </summary>
        /// <param name="sessionId">Session id of the session recently logged in</param>
        /// <param name="siteIdentity">IntegrationSiteIdentity of the site</param>
        /// <param name="relativePath">Relative Path of the parent folder</param>
        /// <param name="folderTitle">Title of the parent folder</param>
        /// <param name="filePath">The file path of the document to be checked-in.</param>
        /// <param name="documentTitle">Title of the document</param>
        /// <param name="declareAsRecord">True if the document needs to be declared as Record, otherwise false</param>
        /// <param name="recordType">Recordtype of the document</param>
        /// <param name="docFields">The DocumentFieldCollection of the document</param>
        /// <param name="ignoreMetadataUpdateFailures">Boolean - Specficies if metadata update failure should be ignored</param>
        /// <returns>The URI of the document, sucessfully added.</returns>
        [SuppressMessage("Microsoft.Globalization", "CA1307:SpecifyStringComparison", MessageId = "System.String.LastIndexOf(System.String)", Justification = "Ported as in 5.5")]
        public string AddDocument(string sessionId, IntegrationSiteIdentity siteIdentity, string relativePath, string folderTitle, string filePath, string documentTitle, bool declareAsRecord, string recordType, DocumentFieldCollection docFields, bool ignoreMetadataUpdateFailures)
        {
            try
            {
                ArgumentValidator.ValidateStringForNotNullOrEmpty("filePath", filePath);
                ArgumentValidator.ValidateForNotNull("siteIdentity", siteIdentity);
                ArgumentValidator.ValidateStringForNotNullOrEmpty("siteIdentityId", siteIdentity.Id);

                this.ValidateSession(sessionId);

                byte[] fileStream = null;

                //read all required bytes.
                using (FileStream fs = new FileStream(filePath, FileMode.Open, FileAccess.Read, FileShare.Read))
                {
                    fileStream = new byte[(int)fs.Length];
                    fs.Read(fileStream, 0, (int)fs.Length);
                }

                //read documentname from filepath
                int location = filePath.LastIndexOf("\\");
                string documentName = filePath.Substring(location + 1);

                IntegrationSite site = this.GetTrimSite(sessionId, siteIdentity);
                if (!string.IsNullOrEmpty(site.WebServiceUrl))
                {
                    WhitelistValidator.ValidateForServiceUrlWhitelist(site.WebServiceUrl);
                }

                string dataSetId = site.IntegrationSiteSettings[0].Value;
                string trimLocation = siteIdentity.Location;

                if (string.IsNullOrWhiteSpace(trimLocation))
                {
                    trimLocation = site.Identity.Location;
                }
                
                using (TrimServiceChannelFactory<ITrimCommunicatorService> factory = TrimServiceCommunicator.CreateTrimServiceChannelFactory(site.WebServiceUrl))
                {
                    ITrimCommunicatorService channel = factory.CreateChannel();
                    string location1 = string.Empty;
                    //location contructed to pass to Trim
                    if (string.IsNullOrEmpty(relativePath))
                    {
                        location1 = trimLocation;
                    }
                    else
                    {
                        location1 = trimLocation + " - " + relativePath;
                    }

                    return channel.AddDocument(dataSetId, location1, folderTitle, documentName, fileStream, documentTitle, declareAsRecord, recordType, docFields, ignoreMetadataUpdateFailures);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// This method checks in the document back to ObjectWeb Trim API after ceckout.
        /// </summary>
        /// <param name="sessionId">Session id of the session recently logged in</param>
        /// <param name="integrationSiteIdentity">IntegrationSiteIdentity of the site</param>
        /// <param name="relativePath">Relative Path of the parent folder</param>
        /// <param name="folderTitle">Title of the parent folder</param>
        /// <param name="filePath">The Full Path of the document to be checked-in.</param>
        /// <param name="documentTitle">Title of the document</param>
        /// <param name="declareAsRecord">True if the document needs to be declared as Record, otherwise false</param>
        /// <param name="docFields">The DocumentFieldCollection of the document</param>
        /// <param name="doCheckIn">True if document needs to be checked-in otherwise false</param>
        /// <param name="recNumber">Recordnumber of the checked-out document</param>
        /// <param name="ignoreMetadataUpdateFailures">Boolean - Specficies if metadata update failure should be ignored</param>
        /// <returns>Returns the record number of the document</returns>
        [SuppressMessage("Microsoft.Performance", "CA1804:RemoveUnusedLocals", MessageId = "documentName", Justification = "Required")]
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "rec", Justification = "Required")]
        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "declareAsRecord", Justification = "Required")]
        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "docFields", Justification = "Required")]
        [SuppressMessage("Microsoft.Globalization", "CA1307:SpecifyStringComparison", MessageId = "System.String.LastIndexOf(System.String)", Justification = "Required")]
        public string CheckIn(string sessionId, IntegrationSiteIdentity integrationSiteIdentity, string relativePath, string folderTitle, string filePath, string documentTitle, bool declareAsRecord, DocumentFieldCollection docFields, bool doCheckIn, string recNumber, bool ignoreMetadataUpdateFailures)
        {
            try
            {
                ArgumentValidator.ValidateStringForNotNullOrEmpty("filePath", filePath);
                ArgumentValidator.ValidateForNotNull("integrationSiteIdentity", integrationSiteIdentity);
                ArgumentValidator.ValidateStringForNotNullOrEmpty("integrationSiteId", integrationSiteIdentity.Id);

                this.ValidateSession(sessionId);
                byte[] fileStream = null;

                //read all required bytes.
                using (FileStream fs = new FileStream(filePath, FileMode.Open, FileAccess.Read, FileShare.Read))
                {
                    fileStream = new byte[(int)fs.Length];
                    fs.Read(fileStream, 0, (int)fs.Length);
                }

                //read documentname from filepath
                int location = filePath.LastIndexOf("\\");
                string documentName = filePath.Substring(location + 1);

                IntegrationSite site = this.GetTrimSite(sessionId, integrationSiteIdentity);

                if (!string.IsNullOrEmpty(site.WebServiceUrl))
                {
                    WhitelistValidator.ValidateForServiceUrlWhitelist(site.WebServiceUrl);
                }

                string dataSetId = site.IntegrationSiteSettings[0].Value;

                using (TrimServiceChannelFactory<ITrimCommunicatorService> factory = TrimServiceCommunicator.CreateTrimServiceChannelFactory(site.WebServiceUrl))
                {
                    ITrimCommunicatorService channel = factory.CreateChannel();

                    string locationNew = string.Empty;

                    //location contructed to pass to Trim
                    if (string.IsNullOrEmpty(relativePath))
                    {
                        locationNew = site.Identity.Location;
                    }
                    else
                    {
                        locationNew = site.Identity.Location + " - " + relativePath;
                    }

                    string rec = recNumber;
                    string migrationData = string.Empty;

                    if (doCheckIn)
                    {
                        if (!channel.CheckinDocument(dataSetId,
                                                           locationNew,
                                                           folderTitle,
                                                           documentName,
                                                           fileStream,
                                                           documentTitle,
                                                           declareAsRecord,
                                                           docFields,
                                                           doCheckIn,
                                                           rec,
                                                           migrationData,
                                                           ignoreMetadataUpdateFailures))
                        {
                            throw ExceptionHandler.CreateUserException(ErrorCode.TrimProcessFailed, null);
                        }
                    }

                    return rec;
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// This method checks out the document from the ObjectWebTrim API and saves it to the specified location. 
        /// </summary>
        /// <param name="sessionId">Session id of the sessiiion recently logged in</param>
        /// <param name="integrationSiteIdentity">IntegrationSiteIdentity of the site</param>
        /// <param name="relativePath">Relative Path of the parent folder</param>
        /// <param name="folderTitle">Title of the parent folder</param>
        /// <param name="documentTitle">Title of the document</param>
        /// <param name="checkoutLocation">Location where the file to be checked out</param>
        /// <param name="isCheckout">True if the document needs to be checked-out, otherwise false</param>
        /// <param name="recordNumber">Recordnumber of the document</param>
        public void CheckoutDocumentFromTrim(string sessionId, IntegrationSiteIdentity integrationSiteIdentity, string relativePath, string folderTitle, string documentTitle, string checkoutLocation, bool isCheckout, string recordNumber)
        {
            try
            {
                ArgumentValidator.ValidateForNotNull("integrationSiteIdentity", integrationSiteIdentity);
                ArgumentValidator.ValidateStringForNotNullOrEmpty("integrationSiteId", integrationSiteIdentity.Id);
                ArgumentValidator.ValidateStringForNotNullOrEmpty("checkoutLocation", checkoutLocation);
                string location = "\\";

                this.ValidateSession(sessionId);

                if (string.IsNullOrEmpty(checkoutLocation))
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.InvalidRetrievalParams, null);
                }

                IntegrationSite site = this.GetTrimSite(sessionId, integrationSiteIdentity);
                if (!string.IsNullOrEmpty(site.WebServiceUrl))
                {
                    WhitelistValidator.ValidateForServiceUrlWhitelist(site.WebServiceUrl);
                }
                string dataSetId = site.IntegrationSiteSettings[0].Value;
                string trimLocation = integrationSiteIdentity.Location;

                if (string.IsNullOrWhiteSpace(trimLocation))
                {
                    trimLocation = site.Identity.Location;
                }

                if (!string.IsNullOrEmpty(relativePath))
                {
                    trimLocation = trimLocation + " - " + relativePath;
                }

                using (TrimServiceChannelFactory<ITrimCommunicatorService> factory = TrimServiceCommunicator.CreateTrimServiceChannelFactory(site.WebServiceUrl))
                {
                    ITrimCommunicatorService channel = factory.CreateChannel();

                    bool createFileSuccessful = true;

                    //create empty file to store the doc.
                    //This is required to avoid File/Folder permission issues
                    //consider this as reserving the dirctory to store the file.
                    //In case of any failure, this file will be cleared out.
                    byte[] buffer = new byte[0];
                    string actualDocumentTitle = string.Empty;
                    if (!string.IsNullOrWhiteSpace(documentTitle))
                    {
                        foreach (char c in specialCharacters)
                        {
                            documentTitle = documentTitle.Replace(c, blankChar);
                        }

                        actualDocumentTitle = documentTitle;
                        documentTitle = this.CreateCopyIfFileExists(checkoutLocation, documentTitle);
                        checkoutLocation = checkoutLocation + location + documentTitle;

                        try
                        {
                            File.WriteAllBytes(checkoutLocation, buffer);
                        }
                        catch (Exception te)
                        {
                            createFileSuccessful = false;

                            //delete document if already exists
                            this.DeleteFile(checkoutLocation);

                            Console.WriteLine(te.Message);
                            throw ExceptionHandler.CreateUserException(ErrorCode.InvalidCheckoutFolder, null);
                        }
                    }

                    if (createFileSuccessful)
                    {
                        TrimDocument doc = channel.CheckoutDocument(dataSetId, isCheckout, checkoutLocation, recordNumber, trimLocation, actualDocumentTitle, folderTitle);
                        if (string.IsNullOrWhiteSpace(actualDocumentTitle))
                        {
                            checkoutLocation = Path.Combine(checkoutLocation, doc.Title);
                        }
                        else
                        {
                            //delete the previously created document.
                            this.DeleteFile(checkoutLocation);
                            string trim = checkoutLocation.EndsWith(location, StringComparison.OrdinalIgnoreCase) ? checkoutLocation : checkoutLocation.Substring(0, checkoutLocation.LastIndexOf(location, StringComparison.OrdinalIgnoreCase));
                            checkoutLocation = Path.Combine(trim, actualDocumentTitle);
                        }

                        //avoid duplicate file names
                        checkoutLocation = this.CreateCopyIfFileExists(checkoutLocation);

                        this.BuildFileFromStream(checkoutLocation, doc.DocumentStream);
                    }
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// This method validates the data set id supplied
        /// </summary>
        /// <param name="sessionId">Session id of the session recently loggedin</param>
        /// <param name="dataSetId">The DataSetId need to be configured with the project</param>
        /// <param name="url">TRIM web service URL</param>
        /// <param name="raiseException">Indicate wheter the call should raise exception</param>
        /// <returns>
        /// Returns true if the connection is valid and the data set id is valid
        /// otherwise return false;
        /// </returns>
        public bool ValidateDataSetId(string sessionId, string url, string dataSetId, bool raiseException)
        {
            ArgumentValidator.ValidateStringForNotNullOrEmpty("url", url);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("dataSetId", dataSetId);

            this.ValidateSession(sessionId);

            bool validData = true;
            if (!string.IsNullOrEmpty(url))
            {
                WhitelistValidator.ValidateForServiceUrlWhitelist(url);
            }

            try
            {
                using (TrimServiceChannelFactory<ITrimCommunicatorService> factory = TrimServiceCommunicator.CreateTrimServiceChannelFactory(url))
                {
                    ITrimCommunicatorService channel = factory.CreateChannel();
                    validData = channel.IsValidDataSetId(dataSetId);
                }
            }
            catch (Exception ex)
            {
                if (raiseException)
                {
                    throw ExceptionHandler.ProcessExceptionAsFault(ExceptionHandler.CreateUserException(ErrorCode.TrimDataSetIdSelectFailed, ex, new object[] { ex.Message }), true);
                }
                else
                {
                    return false;
                }
            }

            if (!validData)
            {
                if (raiseException)
                {
                    throw ExceptionHandler.ProcessExceptionAsFault(ExceptionHandler.CreateUserException(ErrorCode.TrimDataSetIdInvalid, null), true);
                }
                else
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// This method gets the metadata supported by ObjectWeb Trim API.
        /// </summary>
        /// <param name="sessionId">Session Id of the session reecently loggedin</param>
        /// <param name="dataSetId">The DataSetId need to be configured with the project</param>
        /// <param name="url">TRIM web service URL</param>
        /// <returns>The IntegrationDataCollection of the metadata</returns>
        public IntegrationDataCollection GetMetadata(string sessionId, string url, string dataSetId)
        {
            try
            {
                ArgumentValidator.ValidateStringForNotNullOrEmpty("url", url);
                ArgumentValidator.ValidateStringForNotNullOrEmpty("dataSetId", dataSetId);

                this.ValidateSession(sessionId);

                IntegrationDataCollection returnValue = new IntegrationDataCollection();
                if (!string.IsNullOrEmpty(url))
                {
                    WhitelistValidator.ValidateForServiceUrlWhitelist(url);
                }

                using (TrimServiceChannelFactory<ITrimCommunicatorService> factory = TrimServiceCommunicator.CreateTrimServiceChannelFactory(url))
                {
                    ITrimCommunicatorService channel = factory.CreateChannel();
                    returnValue = channel.GetMetadata(dataSetId, string.Empty);
                    IntegrationDataCollection returnValueFiltered = new IntegrationDataCollection();
                    foreach (IntegrationData data in returnValue)
                    {
                        if (!data.Hidden)
                        {
                            returnValueFiltered.Add(data);
                        }
                    }
                    returnValue = returnValueFiltered;
                }

                return returnValue;
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// This method gets the record types supported by ObjectWeb Trim API.
        /// </summary>
        /// <param name="sessionId">Session id of the session recently loggedin</param>
        /// <param name="siteIdentity">IntegrationSiteIdentity of the site</param>
        /// <returns>The IntegrationEventCategoryCollection of the recordtypes</returns>
        public IntegrationEventCategoryCollection GetRecordTypes(string sessionId, IntegrationSiteIdentity siteIdentity)
        {
            IntegrationEventCategoryCollection retVal = new IntegrationEventCategoryCollection();
            try
            {
                ArgumentValidator.ValidateForNotNull("siteIdentity", siteIdentity);
                ArgumentValidator.ValidateStringForNotNullOrEmpty("siteId", siteIdentity.Id);

                this.ValidateSession(sessionId);

                IntegrationSite site = this.GetTrimSite(sessionId, siteIdentity);

                if (!string.IsNullOrEmpty(site.WebServiceUrl))
                {
                    WhitelistValidator.ValidateForServiceUrlWhitelist(site.WebServiceUrl);
                }

                string dataSetId = site.IntegrationSiteSettings[0].Value;
                using (TrimServiceChannelFactory<ITrimCommunicatorService> factory = TrimServiceCommunicator.CreateTrimServiceChannelFactory(site.WebServiceUrl))
                {
                    ITrimCommunicatorService channel = factory.CreateChannel();
                    retVal = channel.GetRecordTypes(dataSetId);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return retVal;
        }

        /// <summary>
        /// This method gets the list of documents based on the criteria.
        /// </summary>
        /// <param name="sessionId">Session id of the session recently loggedin</param>
        /// <param name="url">TRIM web service URL</param>
        /// <param name="classificationName">ClassificationName</param>
        /// <param name="folderPath">FolderPath</param>
        /// <param name="useDateRange">Boolean - True, if the date from and date to options are used.</param>
        /// <param name="searchCriteriaDocumentAddedDateFrom">DateTime - Documents added date from</param>
        /// <param name="searchCriteriaDocumentAddedDateTo">DateTime - Documents added date to</param>
        /// <param name="searchCriteriaDocumentMetadata">DocumentFieldCollection</param>
        /// <param name="searchCriteriaTitle">Document title</param>
        /// <param name="searchCriteriaDocumentType">Document type</param>
        /// <param name="searchCriteriaAuthor">Document author</param> 
        /// <param name="searchCriteriaContent">Document content</param> 
        /// <param name="dataSetId">The DataSetId need to be configured with the project</param>
        /// <returns>FilePlan object of documents</returns>
        public FilePlanCollection GetDocuments(string sessionId, string url, string classificationName, string folderPath, bool useDateRange, DateTime searchCriteriaDocumentAddedDateFrom, DateTime searchCriteriaDocumentAddedDateTo, DocumentFieldCollection searchCriteriaDocumentMetadata, string searchCriteriaTitle, string searchCriteriaDocumentType, string searchCriteriaAuthor, string searchCriteriaContent, string dataSetId)
        {
            try
            {
                ArgumentValidator.ValidateStringForNotNullOrEmpty("url", url);
                ArgumentValidator.ValidateStringForNotNullOrEmpty("dataSetId", dataSetId);

                this.ValidateSession(sessionId);

                if (!string.IsNullOrEmpty(url))
                {
                    WhitelistValidator.ValidateForServiceUrlWhitelist(url);
                }

                using (TrimServiceChannelFactory<ITrimCommunicatorService> factory = TrimServiceCommunicator.CreateTrimServiceChannelFactory(url))
                {
                    ITrimCommunicatorService channel = factory.CreateChannel();
                    bool searchCriteriaDocumentMetadataFlag = false;
                    bool searchCriteriaTitleFlag = false;
                    bool searchCriteriaDocumentTypeFlag = false;
                    bool searchCriteriaAuthorFlag = false;
                    bool searchCriteriaContentFlag = false;

                    if (searchCriteriaDocumentMetadata != null && searchCriteriaDocumentMetadata.Count > 0)
                    {
                        searchCriteriaDocumentMetadataFlag = true;
                    }

                    if (!string.IsNullOrEmpty(searchCriteriaTitle))
                    {
                        searchCriteriaTitleFlag = true;
                    }

                    if (!string.IsNullOrEmpty(searchCriteriaAuthor))
                    {
                        searchCriteriaAuthorFlag = true;
                    }

                    if (!string.IsNullOrEmpty(searchCriteriaDocumentType))
                    {
                        searchCriteriaDocumentTypeFlag = true;
                    }

                    if (!string.IsNullOrEmpty(searchCriteriaContent))
                    {
                        searchCriteriaContentFlag = true;
                    }

                    if (useDateRange)
                    {
                        if (DateTime.Compare(searchCriteriaDocumentAddedDateFrom, searchCriteriaDocumentAddedDateTo) > 0)
                        {
                            throw new ArgumentException(ErrorStrings.GetErrorString(ErrorCode.LocDateTimeStartGreaterThanEnd));
                        }
                    }

                    return channel.ListDocuments(classificationName, folderPath, useDateRange, searchCriteriaDocumentAddedDateFrom, searchCriteriaDocumentAddedDateTo, searchCriteriaDocumentMetadataFlag, searchCriteriaDocumentMetadata, searchCriteriaTitleFlag, searchCriteriaTitle, searchCriteriaDocumentTypeFlag, searchCriteriaDocumentType, searchCriteriaAuthorFlag, searchCriteriaAuthor, searchCriteriaContentFlag, searchCriteriaContent, dataSetId);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// This method gets the document of specified unique identifier.
        /// </summary>
        /// <param name="sessionId">Session Id of the session recently loggedin</param>
        /// <param name="dataSetId">The DataSetId need to be configured with the project</param>
        /// <param name="url">TRIM web service URL</param>
        /// <param name="uniqueIdentifier">Unique Identifier of the document</param>
        /// <returns>TrimDocument of the document</returns>
        public TrimDocument GetDocument(string sessionId, string url, int uniqueIdentifier, string dataSetId)
        {
            try
            {
                ArgumentValidator.ValidateStringForNotNullOrEmpty("url", url);
                ArgumentValidator.ValidateStringForNotNullOrEmpty("dataSetId", dataSetId);

                this.ValidateSession(sessionId);

                string trimUrl = HttpUtility.UrlDecode(url);
                ArgumentValidator.ValidateStringForNotNullOrEmpty("trimUrl", trimUrl);

                WhitelistValidator.ValidateForServiceUrlWhitelist(trimUrl);

                using (TrimServiceChannelFactory<ITrimCommunicatorService> factory = TrimServiceCommunicator.CreateTrimServiceChannelFactory(trimUrl))
                {
                    ITrimCommunicatorService channel = factory.CreateChannel();
                    return channel.GetDocumentStream(uniqueIdentifier, dataSetId);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// This method gets the list of sub folders of specified filePlan.
        /// </summary>
        /// <param name="sessionId">Session id of the session recently logged in</param>
        /// <param name="url">TRIM web service URL</param>
        /// <param name="filePlan">FilePlan name</param>
        /// <param name="dataSetId">The DataSetId need to be configured with the project</param>
        /// <returns>FolderColections object, that contains the list of sub folders of specified filePlan</returns>
        public FolderPlanCollection GetFolders(string sessionId, string url, string filePlan, string dataSetId)
        {
            try
            {
                ArgumentValidator.ValidateStringForNotNullOrEmpty("url", url);
                ArgumentValidator.ValidateStringForNotNullOrEmpty("filePlan", filePlan);
                ArgumentValidator.ValidateStringForNotNullOrEmpty("dataSetId", dataSetId);

                this.ValidateSession(sessionId);

                if (!string.IsNullOrEmpty(url))
                {
                    WhitelistValidator.ValidateForServiceUrlWhitelist(url);
                }

                using (TrimServiceChannelFactory<ITrimCommunicatorService> factory = TrimServiceCommunicator.CreateTrimServiceChannelFactory(url))
                {
                    ITrimCommunicatorService channel = factory.CreateChannel();
                    return channel.ListFolders(filePlan, dataSetId);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// This method creates a duplicate file of orginal file
        /// if file with same name exists.
        /// </summary>
        /// <param name="path">The location of file</param>
        /// <returns>Path of copied file</returns>
        private string CreateCopyIfFileExists(string path)
        {
            FileInfo fileInfo = new FileInfo(path);
            if (fileInfo.Exists)
            {
                string copiedFileName = this.CreateCopyIfFileExists(fileInfo.DirectoryName, fileInfo.Name);
                path = Path.Combine(fileInfo.DirectoryName, copiedFileName);
            }

            return path;
        }

        /// <summary>
        /// This method creates a duplicate file.
        /// </summary>
        /// <param name="location">The location of file</param>
        /// <param name="fileName">Name of the file</param>
        /// <returns>The copied file with target attached as prefix</returns>
        private string CreateCopyIfFileExists(string location, string fileName)
        {
            string target = fileName;

            bool foundMatch = File.Exists(location + "\\" + fileName);

            int counter = 0;

            while (foundMatch)
            {
                if (File.Exists(location + "\\" + fileName))
                {
                    counter++;
                    fileName = "Copy(" + counter.ToString() + ") of " + target;
                }
                else
                {
                    foundMatch = false;
                }
            }

            return fileName;
        }

        /// <summary>
        /// This method creates a document with specified file name and file contents.
        /// </summary>
        /// <param name="checkoutLocation">The location where the document needs to be created</param>
        /// <param name="fileStream">File stream of the document</param>
        private void BuildFileFromStream(string checkoutLocation, byte[] fileStream)
        {
            File.WriteAllBytes(checkoutLocation, fileStream);
        }

        /// <summary>
        /// This method return IntegrationSite configured with the specified identity.
        /// </summary>
        /// <param name="sessionId">Session id of the session recently loggedin</param>
        /// <param name="siteIdentity">IntegrationSiteIdentity of the site</param>
        /// <returns>IntegrationSite object</returns>
        private IntegrationSite GetTrimSite(string sessionId, IntegrationSiteIdentity siteIdentity)
        {
            try
            {
                using (CoreServiceChannelFactory<IIntegrationService> integrationFactory = CoreServicesCommunicator.CreateCoreIntegrationServiceChannelFactory())
                {
                    IIntegrationService integrationClient = integrationFactory.CreateChannel();
                    return integrationClient.GetIntegrationSite(sessionId, siteIdentity, false);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// This method validates the specified session.
        /// </summary>
        /// <param name="sessionId">Session id of the session recently loggedin</param>
        /// <returns>The validated Session</returns>
        private Session ValidateSession(string sessionId)
        {
            using (CoreServiceChannelFactory<IUserService> userFactory = CoreServicesCommunicator.CreateCoreUserServiceChannelFactory())
            {
                IUserService userClient = userFactory.CreateChannel();
                return userClient.ValidateSession(sessionId, false, AclType.None, PermissionType.None, LogOnProtocol.Service, false);
            }
        }

        /// <summary>
        /// This method deletes the file at the specified path if it exists.
        /// </summary>
        /// <param name="path">Path of the file</param>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "This is required")]
        private void DeleteFile(string path)
        {
            if (File.Exists(path))
            {
                try
                {
                    File.Delete(path);
                }
                catch (Exception ex)
                {
                    Console.WriteLine(ex);
                }
            }
        }
    }
}
