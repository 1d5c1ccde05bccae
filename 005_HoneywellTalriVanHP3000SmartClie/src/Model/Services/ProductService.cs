/*
 * Handles products, product groups, their parameter mappings and OEM product lists through the
 * inherited Entity Framework context. Each read calls one context function and copies the result
 * with ToList, so the query runs before the method returns. Most writes call one database routine
 * and return true once it completes, and any failure surfaces as an exception. Only Add goes
 * through the tracked Products set and SaveChanges.
 */
using Honeywell.TalriVan.HP3000SmartClient.Model.Interfaces;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Honeywell.TalriVan.HP3000SmartClient.Model.Services
{
    public class ProductService : ServiceBase, IProductService
    {
        #region IProductService overrides

        public List<ProductDetail> GetAllProducts()
        {
            return _db.GetAllProducts().ToList();

        }

        public List<OEMProductDetail> GetAllOEMProducts()
        {
            return _db.GetAllOEMProducts().ToList();
        }

        public List<ProductCategory> GetAllProductCategories()
        {
            return _db.GetAllProductCategories().ToList();
        }

        /// <summary>
        /// Takes the product id and the parameter id; no group id is passed.
        /// </summary>
        public bool RemoveProductParameter(int productId, int parameterId)
        {
            _db.DeleteProductGroupParameter(productId, parameterId);
            return true;
        }

        public bool RemoveProductGroup(int productId, int groupId)
        {
            _db.DeleteProductGroup(productId, groupId);
            return true;
        }

        public List<ProductDetail> GetAllProducts(int oemId)
        {
            throw new NotImplementedException();
        }

        public ProductDetail GetProduct(int productId)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Together with GetMappedGroupsAndParametersForProduct below, this splits groups and
        /// parameters into those not yet attached to the product and those already attached.
        /// </summary>
        public List<ProductGroupsAndParameter> GetNotMappedGroupsAndParametersForProduct(int productId)
        {
            return _db.GetNotMppedGroupsAndParametersForProduct(productId).ToList();
        }

        public List<ProductGroupsAndParameter> GetMappedGroupsAndParametersForProduct(int productId)
        {
            return _db.GetMppedGroupsAndParametersForProduct(productId).ToList();
        }

        /// <summary>
        /// Sends the product's fields plus the parameter and group id strings in one call, so the
        /// product data and its mappings are written together.
        /// </summary>
        public bool AddProductandMappingDetails(ProductDetail productDetail, string parameterIds, string groupIds)
        {
            _db.Add_Update_Product_GroupAndMapParameter(productDetail.Id, productDetail.Name, productDetail.ProdId,productDetail.Frills,
                                                        productDetail.ProductCategoryId, productDetail.NoOfBytes, productDetail.ProductDescription, productDetail.MemoryMapId, 
                                                        parameterIds, groupIds, productDetail.CreatedBy);
            return true;
        }

        public bool AddProductGroup(int productId, int groupId, int groupOrder)
        {
            _db.Add_Update_ProductGroup(productId, groupId, groupOrder);

            return true;
        }

        /// <summary>
        /// Inserts through the context's Products set and saves at once, so the new row exists by
        /// the time true is returned.
        /// </summary>
        public bool Add(Product product)
        {
            _db.Products.Add(product);
            _db.SaveChanges();
            return true;
        }

        public bool Delete(Product product)
        {
            _db.DeleteProduct(product.Id);
            return true;
        }

        public bool Update(Product product)
        {
            throw new NotImplementedException();
        }

        public List<ProductGroupDetail> GetAllProductGroups()
        {
            return _db.GetAllProductGroups().ToList();
        }

        /// <summary>
        /// Lists the products not yet mapped to the given OEM, the counterpart of
        /// OEMService.GetMappedProductForOEM.
        /// </summary>
        public List<ProductDetail> GetNotMappedProductForOEM(int OemId)
        {
            return _db.GetNotMppedProductsForOEM(OemId).ToList();
        }

        public bool AddProductGroupParameterDefault(int productId, int groupId, int parameterId, string defaultValue)
        {
            _db.Add_Update_ProductGroupParameterDefaults(-1, productId, groupId, parameterId, defaultValue);
            return true;
        }

        /// <summary>
        /// Filters by OEM, product id and frills together.
        /// </summary>
        public List<OEMProduct> GetSupportedProductsForCopyfigCopy(int oemId, int prodId, int frills)
        {
           return _db.GetSupportedProductsForCopyfigCopy(oemId, prodId, frills).ToList();
        }

        #endregion
    }
}
