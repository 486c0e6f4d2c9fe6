/*
 * Splits selected pages out of their document into a new transaction and document, and moves each
 * page's stored files into the new document's image folder. SplitPages loads the pages, inserts
 * the new transaction and page collection, and then, for each page, calls the page-level MovePage.
 * That method calls the identifier-level MovePage once for each file reference, which copies the
 * blob through CopyPage and then deletes the source. The page is then reassigned, given a new
 * ordinal and saved, and an audit record of the split is written at the end.
 */
using Galtarix.Common.DataStorage;
using Galtarix.Common.Utils.Collections;
using Galtarix.DORDALIX.DataManager.Coordinator;
using Galtarix.DORDALIX.DataManager.Interfaces;
using Galtarix.DORDALIX.DataModel.Common.Document;
using Galtarix.DORDALIX.DataModel.WCF.Thinclient;
using Galtarix.DORDALIX.DataStorage;
using Galtarix.DORDALIX.Queue;
using Galtarix.DORDALIX.Reporting;
using Galtarix.DORDALIX.Security;
using Galtarix.DORDALIX.Utils.IO;
using System;
using System.Linq;
using System.Collections.Generic;
using System.IO;

namespace Galtarix.DORDALIX.Services.Implementation.ThinClient.Helpers
{
      /// <summary>
      /// This class contains helper methods for working with thin client pages.
      /// </summary>
      internal class ThinclientPageHelper
      {
            /// <summary>
            /// The move page method.
            /// </summary>
            /// <param name="inputBlobIdentifier">The input blob identifier.</param>
            /// <param name="targetPath">The target path.</param>
            /// <returns>A string containing the move page.</returns>
            private static string MovePage(string inputBlobIdentifier, string targetPath)
            {
                  // The copy comes first so the source blob is deleted only after CopyPage has
                  // returned; if the copy throws, the delete is never reached.
                  string outputBlobIdentifier = ThinclientPageHelper.CopyPage(inputBlobIdentifier, targetPath);
                  IBlobStore blobStore = BlobStoreFactory.CreateBlobStore();
                  blobStore.DeleteBlob(inputBlobIdentifier);
                  return outputBlobIdentifier;
            }

            /// <summary>
            /// The copy page method.
            /// </summary>
            /// <param name="inputBlobIdentifier">The input blob identifier.</param>
            /// <param name="targetPath">The target path.</param>
            /// <returns>A string containing the copy page.</returns>
            public static string CopyPage(string inputBlobIdentifier, string targetPath)
            {
                  // An empty or null identifier means the page has no such file, so the store is
                  // not touched and the value is returned as it came in.
                  if (!string.IsNullOrEmpty(inputBlobIdentifier))
                  {
                        IBlobStore blobStore = BlobStoreFactory.CreateBlobStore();
                        using (IBlobHandle blobHandle = blobStore.ReadBlob(inputBlobIdentifier))
                        {
                              string extension = Path.GetExtension(blobHandle.BlobIdentifier.ResourceIdentifier);
                              // Joining the name without its extension to the extension rebuilds
                              // the original file name, so the copy keeps its name, e.g.
                              // "a/page1.tif" with target "X" becomes "X/page1.tif".
                              string newResourceName = $"{Path.GetFileNameWithoutExtension(blobHandle.BlobIdentifier.ResourceIdentifier)}{extension}";
                              string outResource = Path.Combine(targetPath, newResourceName);

                              // All pages are on the server
                              using (IBlobHandle outputBlobHandle = blobStore.StoreBlob(BlobLocation.Server, outResource))
                              {
                                    blobHandle.Stream.CopyTo(outputBlobHandle.Stream);
                                    // The caller gets the identifier of the new blob, which
                                    // replaces the old reference on the page.
                                    return outputBlobHandle.BlobIdentifier.BlobIdentifier;
                              }
                        }
                  }
                  return inputBlobIdentifier;
            }

            /// <summary>
            /// The split pages method.
            /// </summary>
            /// <param name="pageSplitRequest">The page split request.</param>
            /// <returns>A Transaction containing the split pages.</returns>
            public static Transaction SplitPages(PageSplitRequest pageSplitRequest)
            {
                  // Returns null when nothing is selected or none of the selected pages are found.
                  if (pageSplitRequest.SelectedPages != null)
                  {
                        IPageDAO pageDAO = DAOClassFactory.DefaultClassFactory.GetPageDAO();
                        IList<Page> pages = pageDAO.GetByGlobalIDs(pageSplitRequest.SelectedPages);
                        if (pages != null && pages.Count > 0)
                        {
                              // Create a new transaction and document to put the selected pages into
                              ITransactionDAO transactionDAO = DAOClassFactory.DefaultClassFactory.GetTransactionDAO();
                              Transaction newTransaction = transactionDAO.CreateNewModelObject();
                              newTransaction.GlobalID = Guid.NewGuid();
                              newTransaction.UniqueID = Guid.NewGuid().ToString();
                              // The first fetched page's document and transaction supply the
                              // state, destination, shortcut, name and note copied to the new
                              // objects.
                              Transaction oldTransaction = pages[0].Document.Transaction;
                              newTransaction.State = oldTransaction.State;
                              newTransaction.DestinationID = oldTransaction.DestinationID;
                              newTransaction.ShortcutID = oldTransaction.ShortcutID;
                              newTransaction.AssociatedUsers = new List<string>() { DordalixSession.CurrentSession.CurrentUserIdentity };
                              // The transaction is inserted before the page collection, whose
                              // Transaction property refers to it; the inserted object returned by
                              // the DAO replaces the local one.
                              newTransaction = transactionDAO.Insert(newTransaction);

                              IPageCollectionDAO pageCollectionDAO = DAOClassFactory.DefaultClassFactory.GetPageCollectionDAO();
                              PageCollection newPageCollection = pageCollectionDAO.CreateNewModelObject();
                              newPageCollection.GlobalID = Guid.NewGuid();
                              newPageCollection.Name = pages[0].Document.Name;
                              newPageCollection.Note = pages[0].Document.Note;
                              newPageCollection.Transaction = newTransaction;
                              newPageCollection = pageCollectionDAO.Insert(newPageCollection);

                              // Name and Documents are assigned on the in-memory transaction after
                              // both inserts, so the returned object reflects the new document.
                              newTransaction.Name = newPageCollection.Name;
                              newTransaction.Documents = new List<PageCollection> { newPageCollection };

                              newPageCollection.Pages = new List<Page>();
                              var oldPageCollection = pages[0].Document;
                              // Ordinals continue from the new collection's next ordinal and rise
                              // by one per page, e.g. a start of 1 with three pages gives 1, 2, 3.
                              int nextOrdinal = newPageCollection.GetNextOrdinal();
                              // Pages are keyed by their GlobalID string, so the loop follows the
                              // order of SelectedPages rather than the order the DAO returned them
                              // in.
                              var pagesById = new KeyedList<string, Page>(pages, _field => _field.GlobalID.ToString());
                              foreach (string pageID in pageSplitRequest.SelectedPages.Select(p => p.ToString()))
                              {
                                    Page page = pagesById[pageID];
                                    // Files are moved before the page is saved, so Update persists
                                    // the new file identifiers together with the new document and
                                    // ordinal.
                                    MovePage(page, newPageCollection.GlobalID.ToString());
                                    page.Document = newPageCollection;
                                    page.Ordinal = nextOrdinal++;
                                    pageDAO.Update(page);
                                    newPageCollection.Pages.Add(page);
                              }
                              // The audit is written once, after every page has moved, with the
                              // old document, the new one and all moved pages.
                              RPReporting.Reporting.CreateOperationAudit().SplitDocument(oldPageCollection, newPageCollection, pages);
                              return newTransaction;
                        }
                        return null;
                  }
                  return null;
            }

            /// <summary>
            /// The move page method.
            /// </summary>
            /// <param name="page">The page details.</param>
            /// <param name="pageCollectionID">The pagecollection ID.</param>
            private static void MovePage(Page page, string pageCollectionID)
            {
                  // Files go under the new collection's image folder: originals at its root,
                  // processed files in "Processed", previews and thumbnails in subfolders of
                  // "Processed".
                  string imageFolder = DordalixPathUtil.GetImagesResourceIdentifier(pageCollectionID);
                  page.OriginalFile = MovePage(page.OriginalFile, imageFolder);
                  page.ProcessedFile = MovePage(page.ProcessedFile, Path.Combine(imageFolder, "Processed"));
                  string previewFolder = Path.Combine("Processed", "previews");
                  string thumbsFolder = Path.Combine("Processed", "thumbnails");
                  // Pages that PageCreator treats as EDoc keep their preview and thumbnail
                  // references unchanged; only the original and processed files are moved.
                  if (!PageCreator.IsPageEDoc(page))
                  {
                        page.PreviewFile = MovePage(page.PreviewFile, Path.Combine(imageFolder, previewFolder));
                        page.ThumbnailFile = MovePage(page.ThumbnailFile, Path.Combine(imageFolder, thumbsFolder));
                  }
            }
      }
}
