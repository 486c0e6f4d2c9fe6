/*
 * Declares the WCF service contract for categories. It covers listing them by filter or under a
 * parent, reading, adding, updating and deleting one, checking access, looking up a name and
 * fetching associations. Every operation takes a session id string first. AddCategory returns the
 * new CategoryIdentity, while UpdateCategory and DeleteCategory return nothing.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.ServiceModel;
using System.ServiceModel.Channels;
using Agility.Sdk.Model;
using Agility.Sdk.Model.Categories;
using Agility.Sdk.Model.Interfaces.Services;

namespace Agility.Sdk.Model.Interfaces.Services
{

    [ServiceContract(Namespace = "http://www.vendor.example/agility/services/sdk", Name = "ICategoryService")]
    public interface ICategoryService
    {
        /// <summary>
        /// The explicit Name matches the default, but it pins the wire operation name, so renaming
        /// this C# method would leave the contract unchanged.
        /// </summary>
        [OperationContract(Name = "GetCategories")]
        CategorySummaryCollection GetCategories(string sessionId, CategoryFilter categoryFilter);

        [OperationContract]
        [FaultContract(typeof(DalsaTix.Integration.Common.ErrorHandling.CustomExceptionDetail))]
        Category GetCategory(String sessionId, CategoryIdentity categoryIdentity);

        [OperationContract]
        [FaultContract(typeof(DalsaTix.Integration.Common.ErrorHandling.CustomExceptionDetail))]
        CategoryIdentity AddCategory(String sessionId, Category category);

        [OperationContract]
        [FaultContract(typeof(DalsaTix.Integration.Common.ErrorHandling.CustomExceptionDetail))]
        void UpdateCategory(String sessionId, Category category);

        /// <summary>
        /// Although the parameter is named category, it is a CategoryIdentity, not a Category.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(DalsaTix.Integration.Common.ErrorHandling.CustomExceptionDetail))]
        void DeleteCategory(String sessionId, CategoryIdentity category);

        [OperationContract]
        [FaultContract(typeof(DalsaTix.Integration.Common.ErrorHandling.CustomExceptionDetail))]
        CategorySummaryCollection GetImmediateSubcategories(string sessionId, CategoryIdentity parentCategoryIdentity);

        [OperationContract]
        [FaultContract(typeof(DalsaTix.Integration.Common.ErrorHandling.CustomExceptionDetail))]
        bool HasAccess(string sessionId, CategoryIdentity category);

        /// <summary>
        /// Takes the category id as a raw string rather than a CategoryIdentity and returns just
        /// the name as a string.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(DalsaTix.Integration.Common.ErrorHandling.CustomExceptionDetail))]
        String GetCategoryName(String sessionId, String categoryId);

        [OperationContract]
        [FaultContract(typeof(DalsaTix.Integration.Common.ErrorHandling.CustomExceptionDetail))]
        CategoryAssociations GetCategoryAssociations(string sessionId, CategoryIdentity categoryIdentity);
    }
}
