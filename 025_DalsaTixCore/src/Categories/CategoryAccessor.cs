/*
 * Checks that a resource may use a category and throws a user exception with
 * CategorySecurityAccessDenied when the lookup says it may not. No check is made when either
 * argument is null, when the resource id equals one fixed constant, or when the category id is
 * empty or equals a second fixed constant.
 */
using System.Diagnostics.CodeAnalysis;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Core.Model.Categories;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Resource;

namespace DalsaTix.Core.Categories
{
    public class CategoryAccessor
    {
        public void CheckCategoryAccess(CategoryIdentity categoryIdentity, ResourceIdentity resourceIdentity)
        {

            if (categoryIdentity != null && resourceIdentity != null)
            {
                // Allow admin access to everything
                if (resourceIdentity.Id != "7DF43CCDF24611D2804B00104B71BD10")
                {
                    // Only check for access when the category id is not null or empty (new)
                    if (!string.IsNullOrEmpty(categoryIdentity.Id) && categoryIdentity.Id != "DF6F07856D1D47BBB68F35901162EAD1")
                    {
                        ResourceReader resourceReader = new ResourceReader();
                        // A new ResourceReader is built for each call, and its answer alone
                        // decides the outcome.
                        if (!resourceReader.DoesResourceHasAccessToCategory(categoryIdentity.Id, resourceIdentity.Id))
                        {
                            // Denial is reported only by throwing, so a normal return means access
                            // was granted or the check was skipped.
                            throw Common.ErrorHandling.ExceptionHandler.CreateUserException(ErrorCode.CategorySecurityAccessDenied, null);
                        }
                    }
                }
            }
         }
    }
}
