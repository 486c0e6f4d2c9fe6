using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Transactions;
using Agility.Common.Validation;
using DalsaTix.Common.Database;
using DalsaTix.Common.Utilities;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.ActiveDirectory;
using DalsaTix.Core.Model.Categories;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Core.Model.Resources;

namespace DalsaTix.Core.Categories
{
    /// <summary>
    /// Writes category changes through the category repository, opening one transaction per public
    /// call so that a batch either commits fully or rolls back. UpdateInvalidParentCategories is
    /// the exception: it commits once per repair pass and once more for users, and it reports
    /// failures in its result rather than throwing.
    /// </summary>
    public class CategoryWriter
    {
        /// <summary>
        /// Adds the categories.
        /// </summary>
        /// <param name="resourceIdentity">User id.</param>
        /// <param name="categoryDetails">Categories.</param>
        public void AddCategories(ResourceIdentity resourceIdentity, CategorySummaryCollection categoryDetails)
        {
            // validate parameters.
            ArgumentValidator.ValidateForNotNull("categoryDetails", categoryDetails);
            // All categories in the collection share this scope, so one failed insert rolls back
            // the whole batch, not just that item.
            using (TransactionScope ts = TransactionFactory.CreateTransaction())
            {
                ICategoryRepository repository = RepositoryFactory.CreateCategoryRepository();

                // An empty collection adds nothing but still completes an empty transaction.
                foreach (CategorySummary catSummaryItem in categoryDetails)
                {
                    Category cat = new Category();
                    cat.Identity = catSummaryItem.Identity;                    
                    cat.ParentCategory = catSummaryItem.ParentCategory;
                    cat.Description = catSummaryItem.Description;
                    // When the caller is null or has an empty id, LastModifiedUser keeps the value
                    // a new Category starts with.
                    if (resourceIdentity != null && !string.IsNullOrEmpty(resourceIdentity.Id))
                    {
                        cat.LastModifiedUser = resourceIdentity.Id;
                    }

                    // Each new category gets an access list holding exactly one entry, built with
                    // this fixed resource id. Access rights from the summary are never copied.
                    cat.ResourceAccessList = new ResourceAccessCollection();
                    var resourceAccess = new ResourceAccess();
                    resourceAccess.ResourceIdentity = new ResourceIdentity();
                    resourceAccess.ResourceIdentity.Id = "7DF43CCDF24611D2804B00104B71BD15";
                    cat.ResourceAccessList.Add(resourceAccess);

                    // The false argument means the repository is not asked to ignore errors, so a
                    // failure throws and no later item gets a chance to commit.
                    repository.AddCategory(cat, false);
                }

                // If an exception skips Complete, disposing the scope rolls back every category
                // added so far in the loop.
                ts.Complete();
            }
        }

        /// <summary>
        /// Invoke Add Categoty repo method can be called before Resource Access feature implemented...
        /// Added as a workaround to add Shared lock resource without having its Id
        /// </summary>
        /// <param name="category"></param>
        public void AddCategoryUsingCategoryId(Category category)
        {
            // validate parameters.
            ArgumentValidator.ValidateForNotNull("categoryDetails", category);
            // Category.Identity must be non-null, and its Id and Name must be non-empty. This
            // method never generates an id, so the caller must supply one.
            ArgumentValidator.ValidateForNotNull("category identity", category.Identity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("category id", category.Identity.Id);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("category name", category.Identity.Name);

            using (TransactionScope ts = TransactionFactory.CreateTransaction())
            {
                ICategoryRepository repository = RepositoryFactory.CreateCategoryRepository();
                repository.AddCategory(category, false);
                ts.Complete();
            }
        }

        /// <summary>
        /// Adds the category.
        /// </summary>
        /// <param name="category">The category.</param>
        /// <param name="ignoreErrors">if set to <c>true</c> [ignore errors].</param>
        /// <returns>CategoryIdentity which has the id of the added category.</returns>
        public CategoryIdentity AddCategory(Category category, bool ignoreErrors)
        {
            // validate parameters
            ArgumentValidator.ValidateForNotNull("categoryDetails", category);
            // LastModifiedUser is the only field checked here. Category.Identity is dereferenced
            // below without a check, so a null Identity throws NullReferenceException rather than
            // a validation error.
            ArgumentValidator.ValidateForNotNull("category.LastModifiedUser", category.LastModifiedUser);

            using (TransactionScope ts = TransactionFactory.CreateTransaction())
            {
                // Only a null or empty Id gets a newly generated one, so a caller-supplied Id is
                // kept as given.
                if (string.IsNullOrEmpty(category.Identity.Id))
                {
                    category.Identity.Id = BinaryConverter.GenerateGuid();
                }

                ICategoryRepository repository = RepositoryFactory.CreateCategoryRepository();
                repository.AddCategory(category, ignoreErrors);
                ts.Complete();
            }

            // The same Identity object passed in is returned, carrying any generated Id, so the
            // caller's category is changed as well.
            return category.Identity;
        }

        /// <summary>
        /// Deletes the category.
        /// </summary>
        /// <param name="category">Category name.</param>
        public void DeleteCategory(CategoryIdentity category)
        {
            // validate parameters
            ArgumentValidator.ValidateForNotNull("category", category);

            using (TransactionScope ts = TransactionFactory.CreateTransaction())
            {
                ICategoryRepository repository = RepositoryFactory.CreateCategoryRepository();
                repository.DeleteCategory(category);
                ts.Complete();
            }
        }

        /// <summary>
        /// Updates the category.
        /// </summary>
        /// <param name="category">The category.</param>
        /// <param name="isImport">if set to <c>true</c> tells we came here from import case.</param>
        /// <param name="ignoreCategoryAccessUpdate">if set to <c>true</c> [ignore category access update].</param>
        /// <returns>Category.</returns>
        [SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification = "This is needed")]
        public Category UpdateCategory(Category category, bool isImport = false, bool ignoreCategoryAccessUpdate = false)
        {
            // validate parameters
            ArgumentValidator.ValidateForNotNull("category", category);
            ArgumentValidator.ValidateForNotNull("categoryIdentity", category.Identity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("CategoryId", category.Identity.Id);
            // ResourceAccessList must be non-null even when ignoreCategoryAccessUpdate is true.
            ArgumentValidator.ValidateForNotNull("resourceIdentity", category.ResourceAccessList);

            // This placeholder is always replaced by what the repository returns. If that call
            // throws, the exception propagates and this instance is never returned.
            var updatedCategory = new Category();

            using (TransactionScope ts = TransactionFactory.CreateTransaction())
            {
                ICategoryRepository repository = RepositoryFactory.CreateCategoryRepository();
                updatedCategory = repository.UpdateCategory(category, isImport, ignoreCategoryAccessUpdate);
                ts.Complete();
            }

            return updatedCategory;
        }

        /// <summary>
        /// Updates the invalid parent categories.
        /// </summary>
        /// <returns></returns>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "ok")]
        public UpdateInvalidParentCategoryResult UpdateInvalidParentCategories()
        {
            // Repairs categories whose parent is missing, repeating until no invalid parents
            // remain, a pass adds no new ids, or a pass reports no error.
            // AllInvalidParentCategories collects every id seen; exceptions outside a per-category
            // step go into Errors instead of escaping.
            UpdateInvalidParentCategoryResult invalidParentCategoryResult = new UpdateInvalidParentCategoryResult();
            StringCollection additionalInvalidCategories = new StringCollection();
            invalidParentCategoryResult.AllInvalidParentCategories = new StringCollection();

            CategoryReader categoryReader = new CategoryReader();
            //Indicates if error occurred in current iteration.
            bool critireaMet = true;

            // Each pass commits in its own transaction, so repairs made by earlier passes stay
            // committed even if a later pass throws.
            try
            {
                // While we still have called categories to update and we still have error in current iteration continue with while
                while(critireaMet)
                {
                    // Let us assume there is no new invalid category.
                    bool areNewInvalidCategoriesFound = false;

                    // Get the list of parent categories and call the repository method as many times as many results.
                    StringCollection invalidParentCategories = categoryReader.GetInvalidParentCategories();
                    // An empty or null result ends the loop normally. CriticalError stays false,
                    // and the user repair below still runs.
                    if(invalidParentCategories == null || invalidParentCategories.Count <= 0)
                    {
                        // No need to keep calling as results are already processed.
                        break;
                    }

                    // If its first iteration copy results in AllInvalidParentCategories or update the AllInvalidParentCategories with new categories
                    if (invalidParentCategoryResult.AllInvalidParentCategories.Count == 0)
                    {
                        // On the first pass every id counts as new. After that, only ids not
                        // already recorded count, so seeing the same set twice stops the loop.
                        areNewInvalidCategoriesFound = true;
                        invalidParentCategoryResult.AllInvalidParentCategories.AddRange(invalidParentCategories);
                    }
                    else
                    {
                        foreach(string invalidParentCategory in invalidParentCategories)
                        {
                            if (!invalidParentCategoryResult.AllInvalidParentCategories.Contains(invalidParentCategory))
                            {
                                invalidParentCategoryResult.AllInvalidParentCategories.Add(invalidParentCategory);
                                areNewInvalidCategoriesFound = true;
                            }
                        }
                    }

                    // if theres is new data in invalid parents that was not in previous iteration, then call update for parent categories.
                    if (areNewInvalidCategoriesFound)
                    {
                        // The loop continues only while a pass reports an error, because a clean
                        // pass means everything it saw was repaired. Example: pass one returns
                        // {A,B}, A fails, so the loop runs again; pass two returns {A} only,
                        // nothing is new, so CriticalError is set.
                        critireaMet = ProcessInvalidParentCategories(invalidParentCategories, invalidParentCategoryResult, ref additionalInvalidCategories);
                    }
                    else
                    {
                        // A repeated set of invalid parents means the repository cannot resolve
                        // them. Stopping here prevents an endless loop and marks the result as
                        // critical.
                        invalidParentCategoryResult.CriticalError = true;
                        // We will break here because no new parents were found, thus we don't want an indefinite loop.
                        break;
                    }
                }

                // Now add all additional categories to the parent categories list which are child categories for ones previously invalid.
                if (additionalInvalidCategories.Count > 0)
                {
                    // Subcategories that were force-deleted are added to the overall list as well,
                    // without duplicates.
                    foreach (var item in additionalInvalidCategories)
                    {
                        if (!invalidParentCategoryResult.AllInvalidParentCategories.Contains(item))
                        {
                            invalidParentCategoryResult.AllInvalidParentCategories.Add(item);
                        }
                    }
                }

                // Users are repaired only after the category passes finish, in a separate
                // transaction. It is skipped if anything above throws.
                using(TransactionScope ts = TransactionFactory.CreateTransaction()) 
                {
                    ICategoryRepository repository = RepositoryFactory.CreateCategoryRepository();                    
                    repository.UpdateInvalidParentCategoryForUsers();
                    ts.Complete();
                }                
            }
            catch (System.Exception exp)
            {
                // The inner exception's message is preferred because it usually carries the
                // underlying database error. The category argument is empty since no single
                // category can be blamed.
                if (exp.InnerException != null)
                {
                    invalidParentCategoryResult.Errors.AddError(exp.InnerException.Message, string.Empty);
                }
                else
                {
                    invalidParentCategoryResult.Errors.AddError(exp.Message, string.Empty);
                }
            }

            return invalidParentCategoryResult;
        }

        /// <summary>
        /// Processes the invalid parent categories.
        /// </summary>
        /// <param name="invalidParentCategories">The invalid parent categories.</param>
        /// <param name="result">The result.</param>
        /// <param name="additionalInvalidCategories">The additional invalid categories.</param>
        /// <returns></returns>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "ok")]
        private bool ProcessInvalidParentCategories(StringCollection invalidParentCategories, UpdateInvalidParentCategoryResult result, ref StringCollection additionalInvalidCategories)
        {
            //Default return value is false, we only change it when an error occurs.
            bool errorOccurred = false;
            // One transaction covers the whole pass, and it is completed even when items failed,
            // so fixes to the other items in the same pass are kept.
            using (TransactionScope ts = TransactionFactory.CreateTransaction())
            {
                ICategoryRepository repository = RepositoryFactory.CreateCategoryRepository();

                if (invalidParentCategories != null && invalidParentCategories.Count > 0)
                {
                    string errorCategory = string.Empty;
                    // Each id is handled in its own try block, so one failure is recorded and the
                    // loop moves on to the next id.
                    for (int i = 0; i < invalidParentCategories.Count; i++)
                    {
                        try
                        {
                            // The id is saved before the call so the catch block can attach it to
                            // the error.
                            errorCategory = invalidParentCategories[i];
                            // Call update Invalid parent category
                            if (!repository.UpdateInvalidParentCategory(invalidParentCategories[i], true))
                            {
                                // A failed update is counted as an error so the caller runs
                                // another pass, even though the children are handled below.
                                errorOccurred = true;
                                // If we couldn't update the invalid parent category, lets get all immediate subcategories and update parent to root.
                                // If we came here, it means the parents pointing to deleted categories, do not exist.
                                var immediateSubCategories = repository.GetImmediateSubcategories(
                                                                                    "7DF43CCDF24611D2804B00104B71BD10",
                                                                                    invalidParentCategories[i], false, new CategoryFilter());
                                // The children of the unfixable category are moved off it one by
                                // one, using the repository's false flag. Any child that cannot be
                                // moved is force-deleted and recorded, so the caller can report
                                // it.
                                if (immediateSubCategories != null && immediateSubCategories.Count > 0)
                                {
                                    foreach(CategorySummary categoryItem in immediateSubCategories)
                                    {
                                        // Since we are not sure if we will be able to update. Don't throw and continue with next.
                                        if (!repository.UpdateInvalidParentCategory(categoryItem.Identity.Id,false))
                                        {
                                            additionalInvalidCategories.Add(categoryItem.Identity.Id);
                                            // When update to null doesn't work force deletion of categories.
                                            repository.ForceDeleteCategory(categoryItem.Identity.Id);
                                        }
                                    }
                                }                                                                
                            }
                        }
                        catch(System.Exception exp)
                        {
                            // The exception is swallowed so the pass can still commit. The
                            // returned flag is then true, which makes the caller loop again.
                            errorOccurred = true;
                            if (exp.InnerException != null)
                            {
                                result.Errors.AddError(exp.InnerException.Message, errorCategory);
                            }
                            else
                            {
                                result.Errors.AddError(exp.Message, errorCategory);
                            }
                        }
                    }                    
                }

                ts.Complete();
            }

            // True means at least one category in this pass failed or threw, and this value drives
            // the caller's loop condition.
            return errorOccurred;
        }
    }
}
