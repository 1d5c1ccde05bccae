/*
 * Declares product queries, product groups and categories, mapping between products, OEMs, groups
 * and parameters, and product maintenance.
 */
using System.Collections.Generic;

namespace Honeywell.TalriVan.HP3000SmartClient.Model.Interfaces
{
    public interface IProductService
    {
        List<ProductDetail> GetAllProducts();
        List<ProductCategory> GetAllProductCategories();
        List<OEMProductDetail> GetAllOEMProducts();
        List<ProductGroupDetail> GetAllProductGroups();
        /// <summary>
        /// This overload narrows GetAllProducts to a single OEM id.
        /// </summary>
        List<ProductDetail> GetAllProducts(int oemId);
        ProductDetail GetProduct(int productId);
        /// <summary>
        /// Takes an OEM id, a product id and an integer frills value, and returns OEMProduct items
        /// rather than ProductDetail items.
        /// </summary>
        List<OEMProduct> GetSupportedProductsForCopyfigCopy(int oemId, int prodId, int frills);
        /// <summary>
        /// Parameter ids and group ids each arrive as one string beside the product detail.
        /// </summary>
        bool AddProductandMappingDetails(ProductDetail productDetail, string parameterIds, string groupIds);
        bool AddProductGroup(int productId, int groupId, int groupOrder);
        /// <summary>
        /// The default value is passed as a string, whatever the parameter's type.
        /// </summary>
        bool AddProductGroupParameterDefault(int productId, int groupId, int parameterId, string defaultValue);
        bool RemoveProductParameter(int productId, int parameterId);
        bool RemoveProductGroup(int productId, int groupId);
        bool Add(Product product);
        bool Delete(Product product);
        bool Update(Product product);
        List<ProductDetail> GetNotMappedProductForOEM(int OemId);
        /// <summary>
        /// This method and the next share one signature and element type and split a product's
        /// groups and parameters into not mapped and mapped.
        /// </summary>
        List<ProductGroupsAndParameter> GetNotMappedGroupsAndParametersForProduct(int productId);
        List<ProductGroupsAndParameter> GetMappedGroupsAndParametersForProduct(int productId);
    }
}
