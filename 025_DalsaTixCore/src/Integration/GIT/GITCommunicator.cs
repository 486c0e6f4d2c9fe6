/*
 * Keeps a local clone of a remote Git repository for each URL and branch under a "GIT" output
 * folder, and uses it as a file store for source-controlled items. Each item is an id-named .xml
 * file plus an .inf marker holding its name and, while checked out, the id and name of the
 * resource holding it, separated by '¶'. Most public operations first call Refresh, which opens or
 * clones the repository through GetRepository and pulls from origin when needed. Changes then go
 * through CommitToRepository, which stages, commits and pushes. Item types map to fixed folder
 * names under a working folder, and associated files such as variants, classification data,
 * capture projects and skins sit in sibling folders of that working folder.
 */
using Agility.Common.Validation;
using DalsaTix.Common;
using DalsaTix.Common.Configuration;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Http;
using DalsaTix.Common.Logging;
using DalsaTix.Common.Security;
using DalsaTix.Common.Utilities;
using DalsaTix.Common.Xml;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Capture;
using DalsaTix.Core.Model.Capture.Projects;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Integration;
using DalsaTix.Core.Model.Integration.SourceControl;
using DalsaTix.Core.Model.Interfaces.Integration;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Server;
using DalsaTix.Core.Model.SourceControl;
using DalsaTix.Core.Reports;
using DalsaTix.Core.Resource;
using DalsaTix.Integration.Common;
using DalsaTix.Scripting;
using LibGit2Sharp;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;

namespace DalsaTix.Core.Integration.GIT
{
    /// <summary>
    /// Defines GITCommunicator class.
    /// </summary>
    public class GITCommunicator : SourceControlCommunicator, DalsaTix.Core.Model.Interfaces.Integration.ISourceControlCommunicator
    {
        /// <summary>
        /// Brings the local clone for gitSettings up to date, or, when no repository URL is set,
        /// deletes the clones under the GIT output folder. The repository is opened or cloned
        /// through GetRepository. Origin's references are then listed with the access token as the
        /// username. A pull happens only when a reference whose name matches HEAD's target resolves
        /// to a direct reference with no target. Every exception is logged. Those with the HResult
        /// checked below become a GitRefreshFailed user exception, and any other exception is
        /// rethrown unchanged. The repository handle is disposed in finally on every path.
        /// </summary>
        public void Refresh(GITSettings gitSettings)
        {
            Logger.LogMessage("Started Refreshing the git", LogCategory.Debug);
            // TokenSettings is dereferenced below without a null check, so it must be set whenever
            // RepositoryURL is not empty.
            ArgumentValidator.ValidateForNotNull("gitSettings", gitSettings);

            LibGit2Sharp.Repository repository = null;
            try
            {
                if (!string.IsNullOrEmpty(gitSettings.RepositoryURL))
                {
                    Logger.LogMessage("Started getting repository", LogCategory.Debug);
                    // GetRepository clones on first use, so this call may reach the network and
                    // delete earlier clones under the output folder before cloning.
                    repository = GetRepository(gitSettings.RepositoryURL, gitSettings.Branch, gitSettings.BranchID, gitSettings.TokenSettings.AccessToken);
                    Logger.LogMessage("Ended getting repository", LogCategory.Debug);

                    //Fetch from remote (if no local commits)
                    foreach (var remote in repository.Network.Remotes)
                    {

                        // Only the remote named origin is examined, and the fetch logic below runs
                        // at most once.
                        if (remote.Name == "origin")
                        {
                            Logger.LogMessage("Started getting remote " + remote.Name, LogCategory.Debug);
                            bool doFetch = false;
                            // The token is the username and the password is empty. The handler
                            // below hands back these same credentials for the reference listing
                            // and for the pull.
                            UsernamePasswordCredentials userCredentials = new UsernamePasswordCredentials()
                            {
                                Username = gitSettings.TokenSettings.AccessToken,
                                Password = string.Empty // Keep password as empty
                            };
                            // Create a handler
                            LibGit2Sharp.Handlers.CredentialsHandler credentialsHandler = (_url, _user, _cred) => userCredentials;
                            // This queries the server on every refresh, and its answer decides
                            // whether a pull is needed at all.
                            var remoteReferences = repository.Network.ListReferences(gitSettings.RepositoryURL, credentialsHandler).ToList();
                            foreach (var reference in remoteReferences)
                            {

                                // For a symbolic HEAD, the target identifier is a canonical branch
                                // name such as refs/heads/main. Upper-casing both sides lets
                                // refs/heads/Main match refs/heads/main.
                                if (reference.CanonicalName.ToUpper() == repository.Refs.Head.TargetIdentifier.ToUpper())
                                {
                                    Logger.LogMessage("reference.CanonicalName " + reference.CanonicalName, LogCategory.Debug);
                                    // A direct reference's Target is looked up in the local object
                                    // database. It comes back null when the commit named by origin
                                    // is not present locally. A commit that is already known
                                    // leaves doFetch false, and no pull happens.
                                    var direct = reference.ResolveToDirectReference();
                                    if (direct.Target == null)
                                    {
                                        doFetch = true;
                                        // The first matching reference that needs a pull ends the
                                        // search.
                                        break;
                                    }
                                }
                                Logger.LogMessage("Ended getting remote ", LogCategory.Debug);
                            }

                            if (doFetch)
                            {
                                Logger.LogMessage("Started Fetch ", LogCategory.Debug);
                                var fetchOptions = new FetchOptions
                                {
                                    CredentialsProvider = credentialsHandler
                                };

                                var pullOptions = new PullOptions
                                {
                                    FetchOptions = fetchOptions
                                };

                                // Pull may need to create a merge commit, so it is given the
                                // configured resource name and email with the current local time.
                                var signature = new Signature(new Identity(gitSettings.ResourceName, gitSettings.EmailAddress), DateTimeOffset.Now);
                                Commands.Pull(repository, signature, pullOptions);
                                Logger.LogMessage("Ended Fetch ", LogCategory.Debug);
                                // Once origin has been pulled, the loop over remotes ends.
                                break;
                            }
                        }

                    }
                }
                else
                {
                    // The GIT output folder is only cleaned when it exists.
                    // DeletePreviousRepositories also ignores its own failures.
                    if (Directory.Exists(GetGITOutputFolder))
                    {
                        DeletePreviousRepositories(GetGITOutputFolder);
                    }
                }
                Logger.LogMessage("Ended Refreshing the git", LogCategory.Debug);
            }
            catch (System.Exception ex)
            {
                Logger.LogMessage("Exception in Refreshing the git " + ex.ToString(), LogCategory.Debug);
                // Only exceptions carrying this HResult are turned into the user-facing
                // GitRefreshFailed error, with the original as the inner exception. The bare throw
                // keeps the original stack for all other exceptions.
                if (ex.HResult == -2146233088)
                    throw ExceptionHandler.CreateUserException(ErrorCode.GitRefreshFailed, ex);
                else
                    throw;
            }
            finally
            {
                if (repository != null)
                    repository.Dispose();
            }
        }

        /// <summary>
        /// Commits and pushes a single file. Refresh runs first so the new commit sits on top of
        /// origin's latest state, and then CommitToRepository gets a one-element path list. The
        /// path goes to Commands.Stage as given. The catch only rethrows, so errors from Refresh or
        /// from the commit reach the caller unchanged.
        /// </summary>
        public void AddItem(GITSettings gitSettings, string file, string comment)
        {
            ArgumentValidator.ValidateForNotNull("gitSettings", gitSettings);

            try
            {
                Refresh(gitSettings);
                List<string> filePaths = new List<string>();
                filePaths.Add(file);
                CommitToRepository(gitSettings, filePaths, comment);
            }
            catch (System.Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Stages paths and removes fileToRemove from both the index and the working tree. It then
        /// commits with the configured identity as author and committer, and pushes HEAD's branch
        /// to origin using the token. It opens and disposes its own repository handle, so callers
        /// refresh beforehand. When nothing changed, the exception with the exact message checked
        /// below is logged and swallowed, the push is skipped, and the call returns normally. Any
        /// other failure is rethrown.
        /// </summary>
        private void CommitToRepository(GITSettings gitSettings, List<string> paths, string comment, List<string> fileToRemove = null)
        {
            LibGit2Sharp.Repository repository = null;
            try
            {
                Logger.LogMessage("Entered Method Commit to repository ", LogCategory.Debug);

                repository = GetRepository(gitSettings.RepositoryURL, gitSettings.Branch, gitSettings.BranchID, gitSettings.TokenSettings.AccessToken);

                Commands.Stage(repository, paths);

                if (fileToRemove != null && fileToRemove.Count > 0)
                {
                    var removeOptions = new ExplicitPathsOptions()
                    {
                        ShouldFailOnUnmatchedPath = false
                    };

                    // The true argument also deletes the files from the working tree. Setting
                    // ShouldFailOnUnmatchedPath to false means entries that match nothing in the
                    // index raise no error.
                    Commands.Remove(repository, fileToRemove, true, removeOptions);
                }

                var signature = new Signature(new Identity(gitSettings.ResourceName, gitSettings.EmailAddress), DateTimeOffset.Now);

                // Author and committer are the same signature. CheckoutItem and UndoCheckoutItem
                // pass an empty message.
                repository.Commit(comment, signature, signature);
                Logger.LogMessage("Ended repo.Commit to repository ", LogCategory.Debug);


                UsernamePasswordCredentials userCredentials = new UsernamePasswordCredentials()
                {
                    Username = gitSettings.TokenSettings.AccessToken,
                    Password = string.Empty// Keep password as empty
                };

                // Create a handler
                LibGit2Sharp.Handlers.CredentialsHandler credentialsHandler = (_url, _user, _cred) => userCredentials;
                //Update our github project
                PushOptions options = new PushOptions()
                {
                    CredentialsProvider = credentialsHandler
                };
                // When HEAD is symbolic this is the checked-out branch's canonical name, for
                // example refs/heads/dev. Used as the push refspec, it pushes the local branch to
                // the same name on origin.
                string branchName = repository.Refs.Head.TargetIdentifier;
                Logger.LogMessage("started push to repository ", LogCategory.Debug);
                // The clone is expected to have its remote named origin, as Refresh also assumes.
                repository.Network.Push(repository.Network.Remotes["origin"], branchName, options);

                Logger.LogMessage("Ended push to repository ", LogCategory.Debug);
            }
            catch (System.Exception ex)
            {

                Logger.LogMessage("Exception  " + ex.ToString(), LogCategory.Debug);
                // Only this exact message separates an empty commit from a real failure. If the
                // message text differs, a nothing-to-commit case surfaces to the caller as an
                // error.
                if (ex.Message != "No changes; nothing to commit.")
                {
                    throw ex;

                }
            }
            finally
            {
                if (repository != null)
                    repository.Dispose();
            }

        }

        /// <summary>
        /// Checks that the resource's stored Git token can list the references of the site's
        /// repository. When the site names a branch, it also checks that the branch exists. After
        /// argument validation, failures are not thrown but reported by setting IsValidSite to
        /// false and filling ErrorSummery. On success the result is returned as it was created.
        /// </summary>
        public IntegrationSiteValidationResults TestConnection(ResourceIdentity resourceIdentity, IntegrationSite integrationSite)
        {
            IntegrationSiteValidationResults result = new IntegrationSiteValidationResults();
            ArgumentValidator.ValidateForNotNull("resourceIdentity", resourceIdentity);
            ArgumentValidator.ValidateForNotNull("integrationSite", integrationSite);

            try
            {
                // The token is read from the resource's extra settings, loaded through
                // ResourceReader.
                ResourceExtraSettings extraSettings = getResourceExtraSettings(resourceIdentity);

                if (extraSettings == null || extraSettings.SourceControlSettings == null || extraSettings.SourceControlSettings.GITSettings == null
                    || extraSettings.SourceControlSettings.GITSettings.TokenSettings == null
                    || string.IsNullOrEmpty(extraSettings.SourceControlSettings.GITSettings.TokenSettings.AccessToken))
                {
                    result.IsValidSite = false;
                    // In this case the summary holds the numeric error code as invariant text. The
                    // other failure paths store message text instead.
                    int err = Convert.ToInt32((int)ErrorCode.ConnectionFailedNoGITSettings, CultureInfo.InvariantCulture);
                    result.ErrorSummery = Convert.ToString(err, CultureInfo.InvariantCulture);
                    return result;
                }
                // The stored token is encrypted, and decryption takes the resource id and the
                // global security key.
                string decryptedToken = CryptoHelper.Decrypt(extraSettings.SourceControlSettings.GITSettings.TokenSettings.AccessToken, resourceIdentity.Id, Model.GlobalSettings.SecurityKey);
                // First throws when the site has no Repository or Branch setting. The catch below
                // turns that exception's message into the error summary.
                string repositoryURL = integrationSite.IntegrationSiteSettings.First(x => x.Name == "Repository").Value;
                string branch = integrationSite.IntegrationSiteSettings.First(x => x.Name == "Branch").Value;

                UsernamePasswordCredentials userCredentials = new UsernamePasswordCredentials()
                {
                    Username = decryptedToken,
                    Password = ""
                };

                // Create a handler
                LibGit2Sharp.Handlers.CredentialsHandler credentialsHandler = (_url, _user, _cred) => userCredentials;
                // Listing remote references needs no local clone, so testing a connection writes
                // nothing to disk.
                var remoteReferences = LibGit2Sharp.Repository.ListRemoteReferences(repositoryURL, credentialsHandler);
                // if branch name provided. Then we need to validate there is branch with that name.
                if (!string.IsNullOrEmpty(branch))
                {
                    // The branch is compared as a full ref name, ignoring case. For example,
                    // branch Dev matches refs/heads/dev.
                    var branchNameToCompare = $"refs/heads/{branch}";
                    // SingleOrDefault throws if two references differ only in case. That exception
                    // also lands in the catch and becomes the summary.
                    var filteredReference = remoteReferences.SingleOrDefault(item => string.Compare(item.CanonicalName, branchNameToCompare, StringComparison.OrdinalIgnoreCase) == 0);

                    if (filteredReference == null)
                    {
                        result.ErrorSummery = ErrorStrings.GetErrorString(ErrorCode.GITIntegrationBranchNameIsNotPresent);
                        result.IsValidSite = false;
                        return result;
                    }
                }
            }
            catch (System.Exception ex)
            {
                string message = ex.Message;
                // This library message is replaced with the user-not-found error text, and any
                // other message is shown as it is.
                if (message == "this remote has never connected")
                {
                    message = ErrorStrings.GetErrorString(ErrorCode.ConnectionFailedGITUserNotFound);
                }
                result.ErrorSummery = message;
                result.IsValidSite = false;
                return result;
            }
            return result;
        }
        /// <summary>
        /// Lists items under the filter's WorkingFolder in the refreshed clone. The first .inf
        /// directly in that folder is read as a capture project, and .inf files inside recognised
        /// type folders become items of the matching type. When getItemXml is false, summaries with
        /// their last commit go into the returned collection. When it is true, full items with
        /// their XML are added to itemCollection instead. The filter's Name narrows the list by a
        /// case-insensitive substring of each stored name. The repository opened here is disposed
        /// in finally.
        /// </summary>
        public SourceControlItemSummaryCollection GetItems(GetItemsFilter getItemsFilter, GITSettings gitSettings, bool getItemXml, SourceControlItemCollection itemCollection)
        {
            ArgumentValidator.ValidateForNotNull("getItemsFilter", getItemsFilter);
            ArgumentValidator.ValidateForNotNull("gitSettings", gitSettings);

            SourceControlItemSummaryCollection sourceControlItems = new SourceControlItemSummaryCollection();
            SourceControlItem itemXml = new SourceControlItem();

            Refresh(gitSettings);
            // GetGITFolder returns the clone root only when its .git folder exists. Otherwise it
            // returns an empty string, and workingDir then resolves relative to the process's
            // current directory.
            string gitFolder = GetGITFolder(gitSettings);
            // A second handle is opened for history lookups in populateSourceControlItem, because
            // Refresh has already disposed its own.
            LibGit2Sharp.Repository repository = GetRepository(gitSettings.RepositoryURL, gitSettings.Branch, gitSettings.BranchID, gitSettings.TokenSettings.AccessToken);

            try
            {
                // When the working folder does not exist, nothing is listed and the empty
                // collection is returned.
                string workingDir = Path.Combine(gitFolder, getItemsFilter.WorkingFolder);
                if (Directory.Exists(workingDir))
                {
                    var rootInfFilePaths = Directory.GetFiles(workingDir, "*.inf");

                    // Only the first .inf file in the working folder itself is used, and it is
                    // always typed as a capture project.
                    if (rootInfFilePaths.Length > 0)
                    {
                        itemXml = populateSourceControlItem(rootInfFilePaths[0], getItemsFilter.Name, getItemsFilter.WorkingFolder,
                            repository, sourceControlItems, SourceControlItemType.CaptureProject, getItemXml);

                        if (getItemXml)
                        {
                            // The root item's paths are the absolute working folder and the
                            // filter's relative working folder.
                            itemXml.ItemPath = workingDir;
                            itemXml.ItemRelativePath = getItemsFilter.WorkingFolder;
                            itemCollection.Add(itemXml);
                        }
                    }
                    string[] folderNames = Directory.GetDirectories(workingDir);
                    foreach (string folder in folderNames)
                    {
                        // The folder name is the text after the last backslash. For example,
                        // C:\out\GIT\repo\Working\Form gives Form, so Windows separators are
                        // expected here.
                        int pos = folder.LastIndexOf(@"\");
                        string itemFolder = folder.Substring(pos + 1, folder.Length - (pos + 1));

                        // Subfolders such as Skin or DocumentTypeVariant fail this check and are
                        // not listed as items.
                        if (isItemFolderValid(itemFolder))
                        {
                            string itemRelativePath = getItemsFilter.WorkingFolder + "/" + itemFolder;
                            SourceControlItemType itemType = getItemTypeBasedOnFolderName(itemFolder);
                            // folder already includes workingDir. When that path is rooted,
                            // Path.Combine returns folder unchanged and the type folder's .inf
                            // files are listed.
                            string[] infFilePaths = Directory.GetFiles(Path.Combine(workingDir, folder), "*.inf");

                            foreach (string infFilePath in infFilePaths)
                            {
                                SourceControlItem item = new SourceControlItem();
                                item = populateSourceControlItem(infFilePath, getItemsFilter.Name, itemRelativePath,
                                        repository, sourceControlItems, itemType, getItemXml);
                                if (getItemXml)
                                {
                                    // ItemPath is the absolute type folder. The relative path is
                                    // built from the user's GitWorkingFolder rather than from the
                                    // filter's WorkingFolder.
                                    item.ItemPath = folder;

                                    item.ItemRelativePath = Path.Combine(gitSettings.UserSettings.GitWorkingFolder, itemFolder);
                                    itemCollection.Add(item);
                                }
                            }
                        }
                    }
                }
            }
            catch
            {
                throw;
            }
            finally
            {
                if (repository != null)
                    repository.Dispose();
            }
            return sourceControlItems;
        }
        /// <summary>
        /// Accepts the eleven type folder names that GetItems scans, compared case-sensitively.
        /// These are the same names that getItemTypeBasedOnFolderName maps back to types. Any other
        /// folder name returns false.
        /// </summary>
        private bool isItemFolderValid(string itemFolderName)
        {
            if (itemFolderName == "Process" || itemFolderName == "CaseDefinition" || itemFolderName == "CaseFragment" ||
                itemFolderName == "Form" || itemFolderName == "FormTemplate" || itemFolderName == "FolderType" ||
                itemFolderName == "ExtractionGroup" || itemFolderName == "DataModel" || itemFolderName == "CustomService" ||
                itemFolderName == "ClassificationGroup" || itemFolderName == "BusinessRule")
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// Finds the item's .xml by replacing ".inf" in the marker path, deserialises it as a
        /// ClassificationGroup and returns its IsShared flag. A missing .xml makes File.ReadAllText
        /// throw.
        /// </summary>
        private bool isItemSharedCaptureClassification(string itemPath)
        {
            if (((ClassificationGroup)XmlConverter.ConvertFromXml(File.ReadAllText(itemPath.Replace(".inf", ".xml")), typeof(ClassificationGroup))).IsShared)
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// Builds one item from an .inf marker whose text is a name, or
        /// name¶resourceId¶resourceName while checked out. Items whose name does not contain
        /// searchText, ignoring case, are skipped. Without getItemXml, the summary takes its data
        /// from the newest commit that touched the matching .xml, and it is appended to
        /// sourceControlItems only if such a commit exists. With getItemXml, the XML and associated
        /// files are loaded into the returned item and no summary is added. In every other case a
        /// blank item is returned.
        /// </summary>
        private SourceControlItem populateSourceControlItem(string item, string searchText, string relativeFolder, LibGit2Sharp.Repository repo,
            SourceControlItemSummaryCollection sourceControlItems, SourceControlItemType itemType, bool getItemXml)
        {
            SourceControlItemSummary sourceControlItemSummary = new SourceControlItemSummary();
            SourceControlItem itemXml = new SourceControlItem();

            sourceControlItemSummary.ItemType = itemType;
            sourceControlItemSummary.SourceControlItemIdentity = new SourceControlItemIdentity();

            string itemPath = item;
            // For example, "Invoice¶r1¶Reviewer" splits into the name, the checked-out id and the
            // checked-out name, while a plain "Invoice" gives one element.
            string[] itemInfo = File.ReadAllText(itemPath).Split('¶');
            sourceControlItemSummary.SourceControlItemIdentity.Name = itemInfo[0];

            if (string.IsNullOrEmpty(searchText) || ((!string.IsNullOrEmpty(searchText)) && sourceControlItemSummary.SourceControlItemIdentity.Name.ToUpper().Contains(searchText.ToUpper())))
            {
                int pos = item.LastIndexOf(@"\");
                var fileName = item.Substring(pos + 1, item.Length - (pos + 1));
                // The id is the file name without .inf. For example, ...\Form\a1b2.inf gives a1b2.
                sourceControlItemSummary.SourceControlItemIdentity.Id = fileName.Replace(".inf", string.Empty);

                // Index 2 is read whenever there is more than one part, so the marker is expected
                // to carry the three parts CheckoutItem writes. The stored name loses any trailing
                // CRLF.
                if (itemInfo.Length > 1)
                {
                    sourceControlItemSummary.CheckedOutBy = new ResourceIdentity();
                    sourceControlItemSummary.CheckedOutBy.Id = itemInfo[1];
                    sourceControlItemSummary.CheckedOutBy.Name = itemInfo[2].Replace("\r\n", string.Empty);
                }

                if (!getItemXml)
                {
                    // The history lookup takes a repository-relative path with forward slashes,
                    // for example Working/Form/a1b2.xml.
                    string xmlRelativePath = relativeFolder + "/" + fileName.Replace(".inf", ".xml");

                    // Only the first log entry is used, because the loop breaks after it. A file
                    // that no commit touched never reaches the collection.
                    foreach (var entry in repo.Commits.QueryBy(xmlRelativePath, new CommitFilter { SortBy = CommitSortStrategies.Topological }))
                    {
                        Commit commit = entry.Commit;

                        // The committer, not the author, is reported as the last modifier, and its
                        // time is converted to a DateTime.
                        sourceControlItemSummary.LastModifiedBy = new ResourceIdentity();
                        sourceControlItemSummary.LastModifiedBy.Name = commit.Committer.Name;
                        sourceControlItemSummary.LastModifiedDate = commit.Committer.When.DateTime;
                        sourceControlItemSummary.Comment = commit.MessageShort;

                        // A classification group reads IsShared from its own XML.
                        if (itemType == SourceControlItemType.ClassificationGroup && isItemSharedCaptureClassification(item))
                        {
                            sourceControlItemSummary.IsSharedCaptureProject = true;
                        }
                        else if (itemType == SourceControlItemType.ExtractionGroup)
                        {
                            // An extraction group inherits the shared flag from a summary with the
                            // same id that has already been collected, such as a classification
                            // group listed earlier. The order in which folders are enumerated
                            // therefore decides whether the flag is seen.
                            SourceControlItemSummary duplicateItem = sourceControlItems.Find(controlItem => controlItem.SourceControlItemIdentity.Id == sourceControlItemSummary.SourceControlItemIdentity.Id);

                            if ((duplicateItem != null) && (duplicateItem.IsSharedCaptureProject))
                            {
                                sourceControlItemSummary.IsSharedCaptureProject = true;
                            }
                        }
                        sourceControlItems.Add(sourceControlItemSummary);
                        break;
                    }
                }
                else
                {
                    itemXml.Identity = sourceControlItemSummary.SourceControlItemIdentity;
                    itemXml.Type = sourceControlItemSummary.ItemType;
                    // itemPath is cut back to the folder holding the .inf, which is where
                    // InternalGetItemXml reads the .xml and associated files from.
                    pos = item.LastIndexOf(@"\");
                    itemPath = item.Substring(0, pos);

                    InternalGetItemXml(itemXml, itemPath);
                }
            }
            return itemXml;
        }
        /// <summary>
        /// Resolves the item's absolute and relative folder from its type under the user's working
        /// folder. It can optionally reject an item that is already checked out, and it loads the
        /// XML unless isUndoCheckOut is set. CheckoutItem and UndoCheckoutItem read the ItemPath
        /// and ItemRelativePath set here. Passing refresh as false skips the pull when the caller
        /// has just refreshed.
        /// </summary>
        public void GetItemXml(SourceControlItem item, GITSettings gitSettings, bool validateCheckedOut, bool isUndoCheckOut, bool refresh = true)
        {
            Logger.LogMessage("Started GetItemXml", LogCategory.Debug);
            ArgumentValidator.ValidateForNotNull("item", item);
            ArgumentValidator.ValidateForNotNull("gitSettings", gitSettings);

            if (refresh)
            {
                Refresh(gitSettings);
            }

            // If the clone is absent, GetGITFolder gives an empty string and the folder becomes
            // relative to the current directory.
            string itemFolder = Path.Combine(GetGITFolder(gitSettings), gitSettings.UserSettings.GitWorkingFolder);
            // A type with no folder mapping gives an empty name, so the item resolves to the
            // working folder itself.
            string folderName = getItemFolderNameBasedOnItemType(item);
            item.ItemPath = Path.Combine(itemFolder, folderName);
            item.ItemRelativePath = Path.Combine(gitSettings.UserSettings.GitWorkingFolder, folderName);

            if (validateCheckedOut)
            {
                string xmlInfo = item.Identity.Id + ".inf";
                string xmlInfoFilePath = Path.Combine(item.ItemPath, xmlInfo);
                // An id such as ..\x would resolve outside the type folder and is rejected with
                // ItemInformationNotFound before any read.
                ensurePathInFolder(item.ItemPath, xmlInfoFilePath);
                validateIfFileExistsInSourceControl(xmlInfoFilePath);

                string[] itemInfo = File.ReadAllText(xmlInfoFilePath).Split('¶');
                // Exactly three parts marks a checked-out item. The holder's name is stripped of
                // CRLF and LF before it goes into the ItemAlreadyCheckedOut error. Any other part
                // count counts as not checked out.
                if (itemInfo.Count() == 3)
                {
                    var resource = itemInfo[2].Replace("\r\n", string.Empty);
                    resource = resource.Replace("\n", string.Empty);
                    throw ExceptionHandler.CreateUserException(DalsaTix.Common.ErrorHandling.ErrorCode.ItemAlreadyCheckedOut, null, resource, item.Identity.Name);
                }
            }

            // Undoing a checkout only needs the paths set above, so the XML is not read.
            if (!isUndoCheckOut)
            {
                InternalGetItemXml(item, item.ItemPath);
            }

            Logger.LogMessage("Ended GetItemXml", LogCategory.Debug);
        }
        /// <summary>
        /// Marks an item as checked out by appending ¶id¶name of resourceIdentity to its .inf file.
        /// That single file is then committed and pushed with an empty message. The item's ItemPath
        /// and ItemRelativePath must already be set, for example by GetItemXml. The marker must
        /// exist, and appending to a marker that is already checked out produces more than three
        /// parts.
        /// </summary>
        public void CheckoutItem(SourceControlItem item, ResourceIdentity resourceIdentity, GITSettings gitSettings)
        {
            Logger.LogMessage("Started method CheckoutItem", LogCategory.Debug);
            ArgumentValidator.ValidateForNotNull("item", item);
            ArgumentValidator.ValidateForNotNull("resourceIdentity", resourceIdentity);

            Refresh(gitSettings);

            string xmlInfo = item.Identity.Id + ".inf";
            string xmlInfoFilePath = Path.Combine(item.ItemPath, xmlInfo);
            validateIfFileExistsInSourceControl(xmlInfoFilePath);
            string xmlInfoRelativeFilePath = Path.Combine(item.ItemRelativePath, xmlInfo);

            // The path is confined to the clone root rather than the type folder, and this check
            // comes after the existence check.
            ensurePathInFolder(GetGITFolder(gitSettings), xmlInfoFilePath);
            // For example, "Invoice" becomes "Invoice¶r1¶Reviewer", the three-part form that
            // GetItemXml and populateSourceControlItem read as checked out.
            File.AppendAllText(xmlInfoFilePath, "¶" + resourceIdentity.Id + "¶" + resourceIdentity.Name);

            List<string> filePaths = new List<string>();
            filePaths.Add(xmlInfoRelativeFilePath);
            // Only the .inf file is staged. If the pull inside Refresh brought in a conflicting
            // marker, the push reports it.
            CommitToRepository(gitSettings, filePaths, string.Empty);
            Logger.LogMessage("Ended method CheckoutItem", LogCategory.Debug);
        }
        /// <summary>
        /// Writes the item's XML and associated files into the clone, optionally clears the
        /// checkout marker, then commits and pushes everything with item.Comment. Capture projects
        /// skip all file writing and commit the caller's associatedPackageItemsPath as given. For
        /// all other types, the fileToRemove argument is replaced by the list updateAssociatedItems
        /// returns, so the value passed in only matters for capture projects.
        /// </summary>
        public void CheckinItem(SourceControlItem item, GITSettings gitSettings, CheckinOptions checkinOptions, List<string> associatedPackageItemsPath, List<string> fileToRemove)
        {
            Logger.LogMessage("Started method CheckinItem", LogCategory.Debug);
            ArgumentValidator.ValidateForNotNull("item", item);
            ArgumentValidator.ValidateForNotNull("gitSettings", gitSettings);
            ArgumentValidator.ValidateForNotNull("checkinOptions", checkinOptions);

            Refresh(gitSettings);

            List<string> paths = new List<string>();

            if (item.Type != SourceControlItemType.CaptureProject)
            {
                string gitFolder = Path.Combine(GetGITFolder(gitSettings), gitSettings.UserSettings.GitWorkingFolder);
                string folderName = getItemFolderNameBasedOnItemType(item);
                string itemFolder = Path.Combine(gitFolder, folderName);
                // ItemRelativePath is recomputed from the type here, replacing whatever the caller
                // had set.
                item.ItemRelativePath = Path.Combine(gitSettings.UserSettings.GitWorkingFolder, folderName);

                string xmlName;
                xmlName = xmlName = item.Identity.Id + ".xml";
                string xmlFilePath = Path.Combine(itemFolder, xmlName);
                string xmlRelativeFilePath = Path.Combine(item.ItemRelativePath, xmlName);
                ensurePathInFolder(gitFolder, xmlFilePath);
                // Check-in only updates an item whose .xml already exists in the clone. An item
                // with no .xml is rejected with ItemInformationNotFound.
                validateIfFileExistsInSourceControl(xmlFilePath);

                // For extraction and classification types, the capture project zips and the
                // variant XML are size-checked before any file is written, so oversized data fails
                // without touching the clone.
                if (item.Type == SourceControlItemType.ExtractionGroup || item.Type == SourceControlItemType.ClassificationGroup || item.Type == SourceControlItemType.PaperClassificationGroup || item.Type == SourceControlItemType.QuikScanClassificationGroup || item.Type == SourceControlItemType.QuikScanExType)
                {
                    string documentTypeVariant = string.Empty;
                    SourceControlAssociatedItem associatedItem = item.AssociatedItems.Find(variant => variant.AssociatedItemType == AssociatedItemType.DocumentTypeVariant);

                    if (associatedItem != null)
                    {
                        documentTypeVariant = associatedItem.ItemXml;
                    }
                    // When no variant is attached, documentTypeVariant stays empty and its size
                    // check is skipped.
                    ValidateExtractionGroupAssociatedItemSize(item.CaptureProject, documentTypeVariant);
                }

                // writeToFile truncates and rewrites the file as UTF-8, then checks the size of
                // the written file.
                writeToFile(xmlFilePath, item.ItemXml);
                // Staged paths are relative to the clone root, for example Working/Form/a1b2.xml.
                paths.Add(xmlRelativeFilePath);

                fileToRemove = updateAssociatedItems(item, itemFolder, gitSettings.UserSettings.GitWorkingFolder, paths);

                // Without KeepCheckedOut, the .inf is rewritten to the bare name, which drops any
                // ¶id¶name checkout suffix. With KeepCheckedOut, the marker stays as it is and is
                // not staged.
                if (!checkinOptions.KeepCheckedOut)
                {
                    xmlName = item.Identity.Id + ".inf";
                    xmlFilePath = Path.Combine(itemFolder, xmlName);
                    ensurePathInFolder(gitFolder, xmlFilePath);
                    xmlRelativeFilePath = Path.Combine(item.ItemRelativePath, xmlName);
                    File.WriteAllText(xmlFilePath, item.Identity.Name);
                    paths.Add(xmlRelativeFilePath);
                }
            }
            else
            {
                // A null associatedPackageItemsPath makes AddRange throw here, before anything is
                // committed.
                paths.AddRange(associatedPackageItemsPath);
            }

            CommitToRepository(gitSettings, paths, item.Comment, fileToRemove);
            Logger.LogMessage("Ended method CheckinItem", LogCategory.Debug);
        }
        /// <summary>
        /// Clears a checkout by rewriting the .inf with only its first ¶-separated part, the name,
        /// and then commits and pushes that file with an empty message. Like CheckoutItem, it uses
        /// the ItemPath and ItemRelativePath already on the item. If the item was not checked out,
        /// the content is unchanged. When the library then reports nothing to commit,
        /// CommitToRepository returns without pushing.
        /// </summary>
        public void UndoCheckoutItem(SourceControlItem item, GITSettings gitSettings)
        {
            Logger.LogMessage("Started method UndoCheckoutItem", LogCategory.Debug);
            ArgumentValidator.ValidateForNotNull("item", item);
            ArgumentValidator.ValidateForNotNull("gitSettings", gitSettings);

            Refresh(gitSettings);

            string xmlInfo = item.Identity.Id + ".inf";
            string xmlInfoFilePath = Path.Combine(item.ItemPath, xmlInfo);
            validateIfFileExistsInSourceControl(xmlInfoFilePath);
            string xmlInfoRelativeFilePath = Path.Combine(item.ItemRelativePath, xmlInfo);

            ensurePathInFolder(GetGITFolder(gitSettings), xmlInfoFilePath);
            string[] infoArr = File.ReadAllText(xmlInfoFilePath).Split('¶');
            // For example, "Invoice¶r1¶Reviewer" is rewritten as "Invoice".
            File.WriteAllText(xmlInfoFilePath, infoArr[0]);

            List<string> filePaths = new List<string>();
            filePaths.Add(xmlInfoRelativeFilePath);
            CommitToRepository(gitSettings, filePaths, string.Empty);
            Logger.LogMessage("Ended method UndoCheckoutItem", LogCategory.Debug);
        }

        /// <summary>
        /// Rejects path unless its full form lies inside baseFolder. Both are resolved with
        /// Path.GetFullPath, so ".." segments collapse before the comparison. The root gets exactly
        /// one trailing separator, so a sibling such as C:\GIT\repo2 does not pass as inside
        /// C:\GIT\repo. Case is ignored, and an empty baseFolder means the current directory. A
        /// failure raises ItemInformationNotFound, the same error as a missing file.
        /// </summary>
        private void ensurePathInFolder(string baseFolder, string path)
        {
            string root = Path.GetFullPath(string.IsNullOrEmpty(baseFolder) ? "." : baseFolder)
                .TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
            string fullPath = Path.GetFullPath(path);
            if (!fullPath.StartsWith(root, StringComparison.OrdinalIgnoreCase))
            {
                throw ExceptionHandler.CreateUserException(ErrorCode.ItemInformationNotFound);
            }
        }

        /// <summary>
        /// Raises ItemInformationNotFound when no file exists at filePath. A directory with that
        /// name does not satisfy File.Exists.
        /// </summary>
        private void validateIfFileExistsInSourceControl(string filePath)
        {
            if (!File.Exists(filePath))
            {
                throw ExceptionHandler.CreateUserException(ErrorCode.ItemInformationNotFound);
            }
        }
        /// <summary>
        /// Loads an item's main XML from itemFolder and adds associated items by type. Business
        /// rules and custom services get a _Process.xml. Extraction-style types get a _Variants.xml
        /// from a sibling DocumentTypeVariant folder. Extraction and classification types get
        /// capture project data, and processes and case types get skin files. Associated files are
        /// optional and only the main XML must exist. Sibling folders are found through the parent
        /// of itemFolder, which is the working folder.
        /// </summary>
        private void InternalGetItemXml(SourceControlItem item, string itemFolder)
        {
            string xmlName = item.Identity.Id + ".xml";
            string xmlFilePath = Path.Combine(itemFolder, xmlName);
            ensurePathInFolder(itemFolder, xmlFilePath);
            validateIfFileExistsInSourceControl(xmlFilePath);
            item.ItemXml = File.ReadAllText(xmlFilePath);

            if (item.Type == SourceControlItemType.BusinessRule || item.Type == SourceControlItemType.CustomService)
            {
                // This associated item keeps its default AssociatedItemType. On check-in,
                // updateAssociatedItems writes AssociatedItems[0] back to this same file name.
                xmlName = item.Identity.Id + @"_Process.xml";
                xmlFilePath = Path.Combine(itemFolder, xmlName);

                if (File.Exists(xmlFilePath))
                {
                    SourceControlAssociatedItem associatedItem = new SourceControlAssociatedItem();
                    associatedItem.ItemXml = File.ReadAllText(xmlFilePath);
                    item.AssociatedItems.Add(associatedItem);
                }
            }

            if (item.Type == SourceControlItemType.ExtractionGroup || item.Type == SourceControlItemType.QuikScanClassificationGroup || item.Type == SourceControlItemType.QuikScanExType)
            {
                // For example, Working\ExtractionGroup has the parent Working, which holds
                // DocumentTypeVariant\<id>_Variants.xml.
                string documentTypesVariantPath = Path.Combine(Directory.GetParent(itemFolder).FullName, "DocumentTypeVariant");

                if (Directory.Exists(documentTypesVariantPath))
                {
                    xmlName = item.Identity.Id + @"_Variants.xml";
                    xmlFilePath = Path.Combine(documentTypesVariantPath, xmlName);

                    if (File.Exists(xmlFilePath))
                    {
                        SourceControlAssociatedItem associatedItem = new SourceControlAssociatedItem();
                        associatedItem.ItemXml = File.ReadAllText(xmlFilePath);
                        associatedItem.AssociatedItemType = AssociatedItemType.DocumentTypeVariant;
                        item.AssociatedItems.Add(associatedItem);
                    }
                }
            }

            // PaperClassificationGroup and ClassificationGroup get capture project data but,
            // unlike the other types here, no variant file.
            if (item.Type == SourceControlItemType.ExtractionGroup || item.Type == SourceControlItemType.PaperClassificationGroup || item.Type == SourceControlItemType.QuikScanClassificationGroup || item.Type == SourceControlItemType.QuikScanExType || item.Type == SourceControlItemType.ClassificationGroup)
            {
                DirectoryInfo directory = Directory.GetParent(itemFolder);
                PopulateCaptureProjectData(item, directory);
            }
            if (item.Type == SourceControlItemType.Process || item.Type == SourceControlItemType.CaseDefinition || item.Type == SourceControlItemType.CaseFragment)
            {
                string formSkinPath = Path.Combine(Directory.GetParent(itemFolder).FullName, "Skin");

                if (Directory.Exists(formSkinPath))
                {
                    // Skins are stored as <skinId>_<itemId>.xml, so this pattern collects every
                    // skin of the item. The skin id prefix is not copied into the associated item
                    // here.
                    string[] xmlFilePaths = Directory.GetFiles(formSkinPath, "*_" + item.Identity.Id + ".xml");

                    if (xmlFilePaths.Length > 0)
                    {
                        foreach (string path in xmlFilePaths)
                        {
                            SourceControlAssociatedItem associatedItem = new SourceControlAssociatedItem();
                            associatedItem.ItemXml = File.ReadAllText(path);
                            associatedItem.AssociatedItemType = AssociatedItemType.Skin;
                            item.AssociatedItems.Add(associatedItem);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Reads ProjectInfo from CaptureProjectsData\&lt;id&gt;.xml. From TransformationProjects
        /// it then takes the files named &lt;id&gt;_&lt;version&gt;.fpr, .zip and _TrainingSet.zip
        /// and attaches them as item.CaptureProject. CaptureProject is set only when ProjectInfo
        /// loaded and some project folder's path contains the id. For shared extraction-style
        /// groups, ClassificationGroup\&lt;id&gt;.xml is added as ClassificationData.
        /// </summary>
        private void PopulateCaptureProjectData(SourceControlItem item, DirectoryInfo parentDir)
        {
            CaptureProjectData captureProjectData = new CaptureProjectData();
            string captureProjectsDateDir = Path.Combine(parentDir.FullName, "CaptureProjectsData");
            string xmlName = item.Identity.Id + ".xml";

            // If the file is absent, ProjectInfo stays null and the transformation project lookup
            // below is skipped.
            if (File.Exists(captureProjectsDateDir + "\\" + xmlName))
            {
                string xmlPath = File.ReadAllText(captureProjectsDateDir + "\\" + xmlName);
                captureProjectData.ProjectInfo = XmlConverter.ConvertFromXml<ProjectInfo>(xmlPath);
            }

            string transformationProjectPath = Path.Combine(parentDir.FullName, "TransformationProjects");
            if (Directory.Exists(transformationProjectPath) && captureProjectData.ProjectInfo != null)
            {
                // For example, id abc at version 3 gives abc_3, which matches abc_3.fpr, abc_3.zip
                // and abc_3_TrainingSet.zip.
                string projectVersion = item.Identity.Id + "_" + captureProjectData.ProjectInfo.Identity.Version.ToString(CultureInfo.InvariantCulture);
                string[] projectsFolder = Directory.GetDirectories(transformationProjectPath);

                if (projectsFolder != null && projectsFolder.Length > 0)
                {
                    foreach (string folderPath in projectsFolder)
                    {
                        // Folders are matched by substring anywhere in their path. Every folder
                        // containing the id is scanned, and later matches overwrite bytes set by
                        // earlier ones in the same object.
                        if (folderPath.Contains(item.Identity.Id))
                        {
                            foreach (string filePath in Directory.GetFiles(folderPath))
                            {
                                if (filePath.EndsWith(projectVersion + ".fpr", StringComparison.OrdinalIgnoreCase))
                                {
                                    captureProjectData.ProjectFile = File.ReadAllBytes(filePath);
                                }

                                if (filePath.EndsWith(projectVersion + ".zip", StringComparison.OrdinalIgnoreCase))
                                {
                                    captureProjectData.ProjectZip = File.ReadAllBytes(filePath);
                                }
                                if (filePath.EndsWith(projectVersion + "_TrainingSet.zip", StringComparison.OrdinalIgnoreCase))
                                {
                                    captureProjectData.TrainingSetZip = File.ReadAllBytes(filePath);
                                }

                            }
                            item.CaptureProject = captureProjectData;
                        }
                    }
                }
            }
            if (item.Type == SourceControlItemType.ExtractionGroup || item.Type == SourceControlItemType.QuikScanClassificationGroup || item.Type == SourceControlItemType.QuikScanExType)
            {
                // Shared status comes from the main XML deserialised as DocumentGroup, so
                // item.ItemXml must already be loaded, as InternalGetItemXml ensures.
                if (((DocumentGroup)XmlConverter.ConvertFromXml(item.ItemXml, typeof(DocumentGroup))).IsShared)
                {
                    string classificationPath = Path.Combine(parentDir.FullName, "ClassificationGroup");
                    if (Directory.Exists(classificationPath))
                    {
                        xmlName = item.Identity.Id + ".xml";
                        string xmlFilePath = Path.Combine(classificationPath, xmlName);

                        if (File.Exists(xmlFilePath))
                        {
                            SourceControlAssociatedItem associatedItem = new SourceControlAssociatedItem();
                            // The associated item's Id is set to the item's own id.
                            // updateAssociatedItems uses it to name the ClassificationGroup file
                            // when it is written back.
                            associatedItem.Id = item.Identity.Id;
                            associatedItem.ItemXml = File.ReadAllText(xmlFilePath);
                            associatedItem.AssociatedItemType = AssociatedItemType.ClassificationData;
                            item.AssociatedItems.Add(associatedItem);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Maps an item type to its folder. The three extraction-style types share ExtractionGroup
        /// and both classification types share ClassificationGroup, so their files sit side by
        /// side, keyed by id. Unmapped types, such as CaptureProject, give an empty string.
        /// </summary>
        private string getItemFolderNameBasedOnItemType(SourceControlItem item)
        {
            string itemFolderName = string.Empty;
            switch (item.Type)
            {
                case SourceControlItemType.Process:
                    itemFolderName = "Process";
                    break;
                case SourceControlItemType.CaseDefinition:
                    itemFolderName = "CaseDefinition";
                    break;
                case SourceControlItemType.CaseFragment:
                    itemFolderName = "CaseFragment";
                    break;
                case SourceControlItemType.Form:
                    itemFolderName = "Form";
                    break;
                case SourceControlItemType.FormTemplate:
                    itemFolderName = "FormTemplate";
                    break;
                case SourceControlItemType.FolderType:
                    itemFolderName = "FolderType";
                    break;
                case SourceControlItemType.ExtractionGroup:
                case SourceControlItemType.QuikScanClassificationGroup:
                case SourceControlItemType.QuikScanExType:
                    itemFolderName = "ExtractionGroup";
                    break;
                case SourceControlItemType.DataModel:
                    itemFolderName = "DataModel";
                    break;
                case SourceControlItemType.CustomService:
                    itemFolderName = "CustomService";
                    break;
                case SourceControlItemType.ClassificationGroup:
                case SourceControlItemType.PaperClassificationGroup:
                    itemFolderName = "ClassificationGroup";
                    break;
                case SourceControlItemType.BusinessRule:
                    itemFolderName = "BusinessRule";
                    break;
            }
            return itemFolderName;
        }
        /// <summary>
        /// Reverses the folder mapping for the eleven names GetItems accepts, and any other name
        /// gives CaptureProject. Several types share a folder, so the round trip loses detail. For
        /// example, an item saved as PaperClassificationGroup or QuikScanExType is listed back as
        /// ClassificationGroup or ExtractionGroup.
        /// </summary>
        private SourceControlItemType getItemTypeBasedOnFolderName(string itemFolderName)
        {
            SourceControlItemType itemType = SourceControlItemType.Process;
            switch (itemFolderName)
            {
                case "Process":
                    itemType = SourceControlItemType.Process;
                    break;
                case "CaseDefinition":
                    itemType = SourceControlItemType.CaseDefinition;
                    break;
                case "CaseFragment":
                    itemType = SourceControlItemType.CaseFragment;
                    break;
                case "Form":
                    itemType = SourceControlItemType.Form;
                    break;
                case "FormTemplate":
                    itemType = SourceControlItemType.FormTemplate;
                    break;
                case "FolderType":
                    itemType = SourceControlItemType.FolderType;
                    break;
                case "ExtractionGroup":
                    itemType = SourceControlItemType.ExtractionGroup;
                    break;
                case "DataModel":
                    itemType = SourceControlItemType.DataModel;
                    break;
                case "CustomService":
                    itemType = SourceControlItemType.CustomService;
                    break;
                case "ClassificationGroup":
                    itemType = SourceControlItemType.ClassificationGroup;
                    break;
                case "BusinessRule":
                    itemType = SourceControlItemType.BusinessRule;
                    break;
                default:
                    itemType = SourceControlItemType.CaptureProject;
                    break;
            }
            return itemType;
        }

        /// <summary>
        /// Creates a new ResourceReader on each call to load the resource's extra settings.
        /// </summary>
        private ResourceExtraSettings getResourceExtraSettings(ResourceIdentity resourceIdentity)
        {
            ResourceReader reader = new ResourceReader();
            return reader.GetResourceExtraSettings(resourceIdentity);
        }

        /// <summary>
        /// Opens the local clone for a URL and branch, cloning first when its .git folder is
        /// missing. Before a clone, every subdirectory of the GIT output folder is deleted, so
        /// previously cloned repositories are discarded. On Azure, the repository size is first
        /// checked through the GitHub API. The caller owns the returned Repository and must dispose
        /// it, as every caller here does in finally.
        /// </summary>
        private LibGit2Sharp.Repository GetRepository(string repositoryUrl, string branchName, string branchId, string gitAccessToken)
        {
            LibGit2Sharp.Repository repository;
            try
            {
                GetFolderWithGitExtension(repositoryUrl, branchName, branchId,
                                       out string repoLocation, out string branch, out string folderWithGitExtension);

                // The existence of the .git folder alone decides between opening and cloning. A
                // half-written clone with a .git folder would be opened as it is.
                if (!Directory.Exists(folderWithGitExtension))
                {
                    DeletePreviousRepositories(GetGITOutputFolder);
                    if (ConfigSettings.IsAzure())
                    {
                        CheckIfRepositoryCanBeClonedForAzure(repositoryUrl, gitAccessToken);
                    }
                    try
                    {
                        // Failures while creating the output folder are ignored here. If the
                        // folder is still missing, Clone reports the error.
                        if (!Directory.Exists(GetGITOutputFolder))
                        {

                            FileAccessor.CreateDirectory(GetGITOutputFolder);
                        }
                    }
                    catch { }
                    // branch is null when no branch name is set, so the clone checks out the
                    // remote's default branch.
                    var cloneOptions = new CloneOptions
                    {
                        BranchName = branch,
                        IsBare = false
                    };
                    UsernamePasswordCredentials userCredentials = new UsernamePasswordCredentials()
                    {
                        Username = gitAccessToken,// Use your Token as Username
                        Password = string.Empty
                    };
                    // Create a handler
                    LibGit2Sharp.Handlers.CredentialsHandler credentialsHandler = (_url, _user, _cred) => userCredentials;
                    // The token is the username with an empty password, the same scheme Refresh
                    // and CommitToRepository use.
                    cloneOptions.FetchOptions.CredentialsProvider = credentialsHandler;
                    // Clone writes the working tree into repoLocation, and the repository is then
                    // reopened from its .git folder.
                    LibGit2Sharp.Repository.Clone(repositoryUrl, repoLocation, cloneOptions);

                    repository = new LibGit2Sharp.Repository(folderWithGitExtension);
                }
                else
                {
                    repository = new LibGit2Sharp.Repository(folderWithGitExtension);
                }
            }
            catch (System.Exception)
            {
                throw;
            }

            return repository;
        }


        private void GetFolderWithGitExtension(string repositoryUrl, string branchName, string branchId, out string repoLocation, out string branch, out string folderWithGitExtension)
        {
            int pos = repositoryUrl.LastIndexOf("/", StringComparison.CurrentCultureIgnoreCase);
            string result = repositoryUrl.Substring(pos + 1, repositoryUrl.Length - (pos + 1));

            string folder = result.Split('.')[0];

            repoLocation = Path.Combine(GetGITOutputFolder, folder);
            branch = null;

            if (!string.IsNullOrEmpty(branchName))
            {
                repoLocation = Path.Combine(repoLocation, branchId);
                branch = branchName;
            }

            folderWithGitExtension = Path.Combine(repoLocation, ".git");
        }

        /// <summary>
        /// Deletes every subdirectory of directory and carries on past any that fail. A missing
        /// directory or an enumeration error is ignored. Files lying directly in directory are
        /// kept.
        /// </summary>
        public void DeletePreviousRepositories(string directory)
        {
            try
            {
                foreach (string subDirectory in Directory.EnumerateDirectories(directory))
                {
                    try
                    {
                        DeleteDirectory(subDirectory);
                    }
                    catch { }
                }
            }
            catch { }
        }

        /// <summary>
        /// Lists the top-level folder names of the refreshed clone except .git. These are the
        /// working folders that items live under. If GetGITFolder returns an empty string,
        /// constructing the DirectoryInfo throws.
        /// </summary>
        public StringCollection GetWorkingFolders(GITSettings gitSettings)
        {
            Logger.LogMessage("Started getting Working folders", LogCategory.Debug);
            StringCollection workingFolders = new StringCollection();
            Refresh(gitSettings);
            string gitFolder = GetGITFolder(gitSettings);
            Logger.LogMessage("gitFolder: " + gitFolder, LogCategory.Debug);
            DirectoryInfo dir = new DirectoryInfo(gitFolder);
            foreach (var folder in dir.GetDirectories())
            {
                if (folder.Name != ".git")
                {
                    workingFolders.Add(folder.Name);
                }
            }
            Logger.LogMessage("Ended getting Working folders", LogCategory.Debug);
            return workingFolders;
        }

        /// <summary>
        /// Returns the clone root for the settings when its .git folder exists, and an empty string
        /// otherwise. It neither clones nor refreshes.
        /// </summary>
        public string GetGITFolder(GITSettings gitSettings)
        {
            ArgumentValidator.ValidateForNotNull("gitSettings", gitSettings);

            string gitFolder = string.Empty;
            string repoLocation = string.Empty;
            string folderWithGiTExtension = string.Empty;
            string branch = string.Empty;

            GetFolderWithGitExtension(gitSettings.RepositoryURL, gitSettings.Branch, gitSettings.BranchID,
                           out repoLocation, out branch, out folderWithGiTExtension);

            if (Directory.Exists(folderWithGiTExtension))
            {
                return repoLocation;
            }
            return gitFolder;
        }

        /// <summary>
        /// Deletes a directory tree recursively. If the first attempt fails, every entry's
        /// attributes are reset to Normal, which clears read-only flags such as those on Git object
        /// files, and the delete is retried once. A second failure propagates to the caller.
        /// </summary>
        public void DeleteDirectory(string directoryPath)
        {
            // Setting Attributes in the initializer clears the root folder's own flags before the
            // first attempt.
            DirectoryInfo directory = new DirectoryInfo(directoryPath) { Attributes = FileAttributes.Normal };

            try
            {
                directory.Delete(true);

            }
            catch
            {
                foreach (FileSystemInfo info in directory.GetFileSystemInfos("*", SearchOption.AllDirectories))
                {
                    info.Attributes = FileAttributes.Normal;
                }

                directory.Delete(true);
            }
        }

        /// <summary>
        /// Raises GITIntegrationLargeFileException when the capture project zip, the training set
        /// zip or the variants XML goes over the size limit. The .fpr project file is not checked
        /// here, and writeByteArrayToFile checks it after writing. documentVariantsXml must not be
        /// null.
        /// </summary>
        public void ValidateExtractionGroupAssociatedItemSize(CaptureProjectData captureProjectData, string documentVariantsXml)
        {
            if (captureProjectData != null)
            {
                if (captureProjectData.ProjectZip != null)
                {
                    CheckFileSize(captureProjectData.ProjectZip);
                }

                if (captureProjectData.TrainingSetZip != null)
                {
                    CheckFileSize(captureProjectData.TrainingSetZip);
                }
            }

            if (documentVariantsXml.Length > 0)
            {
                // This measures characters, not encoded bytes, in whole megabytes. For example,
                // 105,000,000 characters gives 100 and passes, while 105,906,176 gives 101 and
                // throws.
                long fileSize = documentVariantsXml.Length / (1024 * 1024);

                if (fileSize > 100)
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.GITIntegrationLargeFileException);
                }
            }
        }

        /// <summary>
        /// Turns a GitHub clone URL into its REST API repository URL and fetches the repository's
        /// metadata with the token as a Bearer header. A Size above
        /// ApplicationSettings.MaxGitLocalRepositorySize raises GITIntegrationOutOfLocalMemory, and
        /// a 401 response raises GITIntegrationInvalidTokenException. Any other web error is
        /// wrapped with its message. The method returns true or throws.
        /// </summary>
        private bool CheckIfRepositoryCanBeClonedForAzure(string repositoryUrl, string accessToken)
        {
            UriBuilder apiLink = new UriBuilder(new Uri(repositoryUrl.Replace(".git", string.Empty).Replace("https://github.com/", "https://api.github.com/repos/")));

            HttpWebRequest requestHttp = (HttpWebRequest)WebRequest.Create(apiLink.Uri);
            requestHttp.Method = "GET";
            HttpUtilities.SetHttpRequestLimit(ref requestHttp);
            string auth = string.Format(CultureInfo.InvariantCulture, "Bearer {0}", accessToken);
            requestHttp.Headers.Add("Authorization", auth);
            requestHttp.UserAgent = "textString";

            requestHttp.ContentType = "application/json";
            string result = string.Empty;
            try
            {
                using (HttpWebResponse responseHttp = (HttpWebResponse)requestHttp.GetResponse())
                {
                    result = ReadResponse(responseHttp);
                }
                var responseModel = JsonConvert.DeserializeObject<GITRepositoryInfo>(result);
                // The exception thrown here is not a WebException, so it passes through the catch
                // below unchanged.
                if (responseModel.Size > ApplicationSettings.MaxGitLocalRepositorySize)
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.GITIntegrationOutOfLocalMemory);
                }
            }
            catch (WebException we)
            {
                // Only a protocol error carrying a 401 status is treated as a bad token. Timeouts,
                // DNS failures and other statuses take the generic path.
                if(we.Status == WebExceptionStatus.ProtocolError && (we.Response as HttpWebResponse)?.StatusCode == HttpStatusCode.Unauthorized)
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.GITIntegrationInvalidTokenException);
                }
                throw ExceptionHandler.CreateException(we, we.Message);
            }

            return true;
        }

        /// <summary>
        /// Reads the whole body as UTF-8, whatever charset the response declares.
        /// </summary>
        private string ReadResponse(HttpWebResponse response)
        {
            string result = string.Empty;
            using (StreamReader streamReader = new StreamReader(response.GetResponseStream(), Encoding.UTF8))
            {
                result = streamReader.ReadToEnd();
            }

            return result;
        }

        /// <summary>
        /// Recomputed from FileAccessor.GetOutputFolder on every access and ends with a separator,
        /// for example &lt;output&gt;\GIT\.
        /// </summary>
        private string GetGITOutputFolder
        {
            get
            {
                return Path.Combine(FileAccessor.GetOutputFolder, "GIT") + Path.DirectorySeparatorChar;
            }
        }

        /// <summary>
        /// Overwrites filePath with UTF-8 content. OpenOrCreate combined with SetLength(0)
        /// truncates an existing file, so shorter content leaves no old tail. The file is
        /// size-checked after writing, and Encoding.UTF8.GetBytes writes no byte-order mark.
        /// </summary>
        private void writeToFile(string filePath, string content)
        {
            using (FileStream fileStream = File.Open(filePath, FileMode.OpenOrCreate))
            {
                byte[] bytes = GetBytesFromTextData(content);
                fileStream.SetLength(0);
                fileStream.Write(bytes, 0, bytes.Length);
            }
            CheckFileSize(filePath);
        }

        /// <summary>
        /// Same truncate-and-write sequence for binary capture project files, followed by the same
        /// size check on the written file.
        /// </summary>
        private void writeByteArrayToFile(string filePath, byte[] content)
        {
            using (FileStream fileStream = File.Open(filePath, FileMode.OpenOrCreate))
            {
                byte[] bytes = content;
                fileStream.SetLength(0);
                fileStream.Write(bytes, 0, bytes.Length);
            }
            CheckFileSize(filePath);
        }

        private byte[] GetBytesFromTextData(string data)
        {
            return Encoding.UTF8.GetBytes(data);
        }

        /// <summary>
        /// Writes the associated files of an item being checked in and appends their paths,
        /// relative to the clone root, to paths for staging. It returns the paths to remove from
        /// Git. Business rules and custom services write AssociatedItems[0] to
        /// &lt;id&gt;_Process.xml. Extraction and classification types write variants,
        /// classification data and the capture project. Process and case types rewrite their skins
        /// and queue unattached skins for removal. Missing target folders are created first.
        /// </summary>
        private List<string> updateAssociatedItems(SourceControlItem item, string itemFolder, string workingFolder, List<string> paths)
        {
            string xmlName, xmlFilePath, xmlRelativeFilePath;
            List<string> filesToRemove = new List<string>();
            // baseFolder is the working folder, and it bounds writes into sibling folders such as
            // DocumentTypeVariant and ClassificationGroup.
            string baseFolder = Directory.GetParent(itemFolder).FullName;

            if (item.Type == SourceControlItemType.BusinessRule || item.Type == SourceControlItemType.CustomService)
            {
                xmlName = item.Identity.Id + "_Process.xml";
                xmlFilePath = Path.Combine(itemFolder, xmlName);
                ensurePathInFolder(baseFolder, xmlFilePath);
                xmlRelativeFilePath = Path.Combine(item.ItemRelativePath, xmlName);
                // With no associated item, indexing [0] throws before the commit.
                writeToFile(xmlFilePath, item.AssociatedItems[0].ItemXml);
                paths.Add(xmlRelativeFilePath);
            }
            else if (item.Type == SourceControlItemType.ExtractionGroup || item.Type == SourceControlItemType.ClassificationGroup || item.Type == SourceControlItemType.PaperClassificationGroup || item.Type == SourceControlItemType.QuikScanClassificationGroup || item.Type == SourceControlItemType.QuikScanExType)
            {
                DirectoryInfo parentDir = Directory.GetParent(itemFolder);

                // Variants and classification data are only written for extraction-style types.
                // Associated items of classification groups are not written here.
                if (item.AssociatedItems.Count > 0)
                {
                    if (item.Type == SourceControlItemType.ExtractionGroup || item.Type == SourceControlItemType.QuikScanClassificationGroup || item.Type == SourceControlItemType.QuikScanExType)
                    {
                        SourceControlAssociatedItem variantItem = item.AssociatedItems.Find(variant => variant.AssociatedItemType == AssociatedItemType.DocumentTypeVariant);

                        if (variantItem != null)
                        {
                            string documentTypesVariantPath = Path.Combine(parentDir.FullName, "DocumentTypeVariant");
                            if (!Directory.Exists(documentTypesVariantPath))
                            {
                                Directory.CreateDirectory(documentTypesVariantPath);
                            }
                            xmlName = item.Identity.Id + "_Variants.xml";
                            xmlFilePath = Path.Combine(documentTypesVariantPath, xmlName);
                            ensurePathInFolder(baseFolder, xmlFilePath);
                            xmlRelativeFilePath = Path.Combine(workingFolder, "DocumentTypeVariant", xmlName);
                            writeToFile(xmlFilePath, variantItem.ItemXml);
                            paths.Add(xmlRelativeFilePath);
                        }

                        SourceControlAssociatedItem classificationItem = item.AssociatedItems.Find(variant => variant.AssociatedItemType == AssociatedItemType.ClassificationData);

                        if (classificationItem != null)
                        {
                            string classificationPath = Path.Combine(parentDir.FullName, "ClassificationGroup");
                            if (!Directory.Exists(classificationPath))
                            {
                                Directory.CreateDirectory(classificationPath);
                            }
                            // The file is named by the associated item's Id, which
                            // PopulateCaptureProjectData sets to the item's own id.
                            xmlName = classificationItem.Id + ".xml";
                            xmlFilePath = Path.Combine(classificationPath, xmlName);
                            ensurePathInFolder(baseFolder, xmlFilePath);
                            xmlRelativeFilePath = Path.Combine(workingFolder, "ClassificationGroup", xmlName);
                            writeToFile(xmlFilePath, classificationItem.ItemXml);
                            paths.Add(xmlRelativeFilePath);
                        }
                    }
                }

                if (item.CaptureProject != null)
                {
                    string transformationProjectPath = Path.Combine(parentDir.FullName, "TransformationProjects");
                    string existingProjectFolder = string.Empty;

                    if (!Directory.Exists(transformationProjectPath))
                    {
                        Directory.CreateDirectory(transformationProjectPath);
                    }
                    else
                    {
                        DirectoryInfo transformationDir = new DirectoryInfo(transformationProjectPath);
                        // An existing project folder is found by the project id prefix, and only
                        // the first match is treated as the previous version.
                        DirectoryInfo[] projectFolders = transformationDir.GetDirectories(item.CaptureProject.ProjectInfo.Identity.Id + "*.*", SearchOption.TopDirectoryOnly);
                        if (projectFolders.Length > 0)
                        {
                            existingProjectFolder = projectFolders[0].FullName;
                        }
                    }

                    // For example, project p1 at version 4 gives the folder p1_4 and the files
                    // p1_4.fpr, p1_4.zip and p1_4_TrainingSet.zip.
                    string projectVersion = item.CaptureProject.ProjectInfo.Identity.Id + "_" + Convert.ToString(item.CaptureProject.ProjectInfo.Identity.Version, CultureInfo.InvariantCulture);
                    xmlRelativeFilePath = Path.Combine(workingFolder, "TransformationProjects", projectVersion);
                    // The whole version folder is staged as a single path.
                    paths.Add(xmlRelativeFilePath);
                    string projectFolder = Path.Combine(transformationProjectPath, projectVersion);
                    ensurePathInFolder(transformationProjectPath, projectFolder);

                    // When the version changed, the old folder is queued for removal, for example
                    // p1_3 while p1_4 is being written. Case is ignored, so the same folder with
                    // different casing is kept.
                    if (!string.IsNullOrEmpty(existingProjectFolder) && string.Compare(projectFolder, existingProjectFolder, StringComparison.OrdinalIgnoreCase) != 0)
                    {
                        filesToRemove.Add(existingProjectFolder);
                    }

                    Directory.CreateDirectory(projectFolder);

                    if (item.CaptureProject.ProjectFile != null)
                    {
                        string projectFilePath = Path.Combine(projectFolder, projectVersion + ".fpr");
                        ensurePathInFolder(projectFolder, projectFilePath);
                        writeByteArrayToFile(projectFilePath, item.CaptureProject.ProjectFile);
                    }

                    if (item.CaptureProject.ProjectZip != null)
                    {
                        string projectZipPath = Path.Combine(projectFolder, projectVersion + ".zip");
                        ensurePathInFolder(projectFolder, projectZipPath);
                        writeByteArrayToFile(projectZipPath, item.CaptureProject.ProjectZip);
                    }

                    if (item.CaptureProject.TrainingSetZip != null)
                    {
                        string trainingSetZipPath = Path.Combine(projectFolder, projectVersion + "_TrainingSet.zip");
                        ensurePathInFolder(projectFolder, trainingSetZipPath);
                        writeByteArrayToFile(trainingSetZipPath, item.CaptureProject.TrainingSetZip);
                    }

                    if (item.CaptureProject.ProjectInfo != null)
                    {
                        string captureProjectsDataDir = Path.Combine(parentDir.FullName, "CaptureProjectsData");
                        if (!Directory.Exists(captureProjectsDataDir))
                        {
                            Directory.CreateDirectory(captureProjectsDataDir);
                        }

                        // ProjectInfo is stored as XML under its own id and is read back by
                        // PopulateCaptureProjectData.
                        xmlName = item.CaptureProject.ProjectInfo.Identity.Id + ".xml";
                        xmlFilePath = Path.Combine(captureProjectsDataDir, xmlName);
                        ensurePathInFolder(captureProjectsDataDir, xmlFilePath);
                        string projectInfoXml = XmlConverter.ConvertToXml(item.CaptureProject.ProjectInfo);
                        writeToFile(xmlFilePath, projectInfoXml);
                        xmlRelativeFilePath = Path.Combine(workingFolder, "CaptureProjectsData", xmlName);
                        paths.Add(xmlRelativeFilePath);
                    }
                }
            }
            else if (item.AssociatedItems.Count > 0)
            {
                // Skins are only rewritten for process and case types that have associated items.
                // Other types fall through with an empty removal list.
                if (item.Type == SourceControlItemType.Process || item.Type == SourceControlItemType.CaseDefinition || item.Type == SourceControlItemType.CaseFragment)
                {
                    string skinPath = Path.Combine(Directory.GetParent(itemFolder).FullName, "Skin");
                    if (!Directory.Exists(skinPath))
                    {
                        Directory.CreateDirectory(skinPath);
                    }

                    DirectoryInfo skinDir = new DirectoryInfo(skinPath);
                    FileInfo[] skinFiles = skinDir.GetFiles("*_" + item.Identity.Id + ".xml");

                    if (skinFiles != null)
                    {
                        foreach (FileInfo skinFile in skinFiles)
                        {
                            // The skin id is the text before the first underscore, for example s9
                            // from s9_abc.xml. Skins whose id is no longer among the associated
                            // items are queued for removal.
                            string skinId = skinFile.Name.Substring(0, skinFile.Name.IndexOf("_"));
                            if (item.AssociatedItems.Find(skin => skin.Id == skinId) == null)
                            {
                                filesToRemove.Add(skinFile.FullName);
                            }
                        }
                    }

                    foreach (SourceControlAssociatedItem associatedItem in item.AssociatedItems)
                    {
                        // Each attached skin is rewritten as <associatedId>_<itemId>.xml,
                        // replacing its previous content.
                        xmlName = associatedItem.Id + "_" + item.Identity.Id + ".xml";
                        xmlFilePath = Path.Combine(skinPath, xmlName);
                        ensurePathInFolder(skinPath, xmlFilePath);
                        xmlRelativeFilePath = Path.Combine(workingFolder, "Skin", xmlName);
                        writeToFile(xmlFilePath, associatedItem.ItemXml);
                        paths.Add(xmlRelativeFilePath);
                    }
                }
            }

            return filesToRemove;
        }

        /// <summary>
        /// Counts whole megabytes by integer division, so a file passes up to 105,906,175 bytes.
        /// For example, 100.9 MiB gives 100 and passes, while exactly 101 MiB gives 101 and throws.
        /// </summary>
        private void CheckFileSize(string file)
        {
            FileInfo fileInfo = new FileInfo(file);

            if (fileInfo.Length / (1024 * 1024) > 100)
            {
                throw ExceptionHandler.CreateUserException(ErrorCode.GITIntegrationLargeFileException);
            }
        }

        /// <summary>
        /// Applies the same whole-megabyte rule to in-memory data, so sizes can be checked before
        /// anything is written.
        /// </summary>
        private void CheckFileSize(byte[] bytes)
        {
            if (bytes.Length / (1024 * 1024) > 100)
            {
                throw ExceptionHandler.CreateUserException(ErrorCode.GITIntegrationLargeFileException);
            }
        }
    }
}
