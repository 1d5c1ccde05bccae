/*
 * Implements the model's data operations as LINQ and change tracking over the context's sets, in
 * place of stored procedures. The private helpers are shared: _Ids parses id lists, _Int reads
 * optional XML attributes, _SetText writes a text row and returns its id, the _…Details methods
 * build result projections, and _SyncMemoryMap derives offset rows from a memory map's
 * configuration. Most add/update methods look up by id, create and add when nothing is found, copy
 * the fields and save. Mapping methods then reconcile child rows against an ordered id list. After
 * an import, Excel_RunALL rebuilds the derived rows from what the import wrote.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace Honeywell.TalriVan.HP3000SmartClient.Model
{
    /// <summary>
    /// The stored-procedure calls of the model, done over the sets. An id of 0 or less (or one not
    /// found) inserts, any other updates. Id lists are comma-separated ("3,7,12"). Writes save at once
    /// and return the number of rows saved.
    /// </summary>
    public partial class HP3000Entities
    {
        #region Helpers

        /// <summary>
        /// Example: "3,7,12" gives [3, 7, 12], and null or "" gives an empty list. Each piece goes
        /// through Convert.ToInt32, so surrounding spaces are accepted, but an empty piece, as in
        /// "3,,7" or a trailing comma, throws FormatException.
        /// </summary>
        private static List<int> _Ids(string ids)
        {
            return string.IsNullOrEmpty(ids) ? new List<int>() : ids.Split(',').Select(i => Convert.ToInt32(i)).ToList();
        }

        /// <summary>
        /// A missing attribute gives null, so callers can tell "absent" from 0. A present attribute
        /// that is not an integer throws FormatException.
        /// </summary>
        private static int? _Int(XElement e, string name)
        {
            return e.Attribute(name) == null ? (int?)null : Convert.ToInt32(e.Attribute(name).Value);
        }

        /// <summary>
        /// Sets the English text (and German when given) of a LocalizationData row, adding the row
        /// when the id is null, 0 or -1, and returns its id.
        /// </summary>
        private int _SetText(int? id, string english, string german, string createdBy)
        {
            // A null id becomes 0 so that Find gets a key value. When no row has the key, a new
            // row is created.
            var text = LocalizationDatas.Find(id ?? 0);
            if (text == null)
            {
                text = new LocalizationData { CreatedBy = createdBy };
                LocalizationDatas.Add(text);
            }
            text.English = english;
            if (german != null)
                text.German = german;
            // Saving here gives a new row its database-generated Id before it is returned. The
            // same call also saves any changes the caller had pending.
            SaveChanges();
            return text.Id;
        }

        private IQueryable<ProductDetail> _ProductDetails()
        {
            return from p in Products
                   select new ProductDetail
                   {
                       // Category and description ids of 0 or less come out as null. The
                       // description is a subquery that returns the English text, or null when
                       // there is none.
                       Id = p.Id, Name = p.Name, ProdId = p.ProdId, Frills = p.Frills, NoOfBytes = p.NoOfBytes, MemoryMapId = p.MemoryMapId,
                       ProductCategoryId = p.ProductCategoryId > 0 ? p.ProductCategoryId : null,
                       ProductDescriptionLanguageDataId = p.ProductDescriptionLanguageDataId > 0 ? p.ProductDescriptionLanguageDataId : null,
                       ProductDescription = LocalizationDatas.Where(l => l.Id == p.ProductDescriptionLanguageDataId).Select(l => l.English).FirstOrDefault(),
                       AllowLogging = p.AllowLogging, TraceMask = p.TraceMask, IsAnalog = p.IsAnalog, BayTypeId = p.BayTypeId, CreatedBy = p.CreatedBy
                   };
        }

        private IQueryable<OEMProductDetail> _OEMProductDetails()
        {
            // The inner join drops mappings whose product no longer exists. Rows come out grouped
            // by OEM and in the OEM's product order.
            return from op in OEMProducts
                   join p in Products on op.ProductId equals p.Id
                   orderby op.OEMId, op.ProductOrder
                   select new OEMProductDetail
                   {
                       Id = op.Id, OEMId = op.OEMId, ProductId = op.ProductId, Name = p.Name, AliasName = op.AliasName, ProdId = p.ProdId, Frills = p.Frills,
                       ProductOrder = op.ProductOrder,
                       ProductDescription = LocalizationDatas.Where(l => l.Id == p.ProductDescriptionLanguageDataId).Select(l => l.English).FirstOrDefault()
                   };
        }

        private IQueryable<TypeOptionDetail> _TypeOptionDetails()
        {
            return from o in TypeOptions
                   select new TypeOptionDetail
                   {
                       Id = o.Id, NameLocalizationDataId = o.NameLocalizationDataId, Data = o.Data, OptionValue = o.OptionValue, CreatedBy = o.CreatedBy,
                       Name = LocalizationDatas.Where(l => l.Id == o.NameLocalizationDataId).Select(l => l.English).FirstOrDefault()
                   };
        }

        private IQueryable<MenuDetail> _MenuDetails()
        {
            // Sorting by MenuOrder and then Id keeps the order stable for menus with the same
            // MenuOrder.
            return from m in Menus
                   orderby m.MenuOrder, m.Id
                   select new MenuDetail
                   {
                       Id = m.Id, NameLocalizationDataId = m.NameLocalizationDataId, HelpTextLocalizationDataId = m.HelpTextLocalizationDataId,
                       Name = LocalizationDatas.Where(l => l.Id == m.NameLocalizationDataId).Select(l => l.English).FirstOrDefault(),
                       HelpText = LocalizationDatas.Where(l => l.Id == m.HelpTextLocalizationDataId).Select(l => l.English).FirstOrDefault(),
                       ParentMenuId = m.ParentMenuId, MenuOrder = m.MenuOrder, MenuTagId = m.MenuTagId, MenuValue = m.MenuValue,
                       AccessibilityLevelId = m.AccessibilityLevelId,
                       AccessibilityLevelName = AccessibilityLevels.Where(a => a.Id == m.AccessibilityLevelId).Select(a => a.Name).FirstOrDefault(),
                       ChildCount = Menus.Count(c => c.ParentMenuId == m.Id),
                       IsEnabled = m.IsEnabled, HasOEMSpecificName = m.HasOEMSpecificName, IsMenuForParameter = m.IsMenuForParameter, CreatedBy = m.CreatedBy
                   };
        }

        /// <summary>
        /// Adds to a parameter type the option named optionName, placed at optionOrder or last. A
        /// negative optionValue (the legacy import's -1) stores no value.
        /// </summary>
        private int _AddTypeOption(int? id, int? parameterTypeId, string optionName, string optionNameGerman, int? optionValue, string data, string createdBy, int? optionOrder)
        {
            // A null id becomes 0, and when nothing is found a new option is created.
            var option = TypeOptions.Find(id ?? 0);
            if (option == null)
            {
                option = new TypeOption();
                TypeOptions.Add(option);
            }
            // The option's current text id is passed in, so updating an existing option rewrites
            // its text row instead of adding another one.
            option.NameLocalizationDataId = _SetText(option.NameLocalizationDataId, optionName, optionNameGerman, createdBy);
            option.Data = data;
            // Example: -1 is stored as null, 0 as 0, and null as null, because null >= 0 is false.
            option.OptionValue = optionValue >= 0 ? optionValue : null;
            option.CreatedBy = createdBy;
            // Saving before the link check gives a new option its Id.
            SaveChanges();
            // A type gets at most one link to a given option. An existing link keeps its order, so
            // optionOrder only applies when the link is created.
            if (!ParameterTypeOptions.Any(p => p.ParameterTypeId == parameterTypeId && p.TypeOptionId == option.Id))
            {
                // Without an order, the link is placed last. Example: a type with four links
                // (orders 0 to 3) gives the new one order 4. parameterTypeId.Value throws when the
                // type id is null.
                ParameterTypeOptions.Add(new ParameterTypeOption
                {
                    ParameterTypeId = parameterTypeId.Value,
                    TypeOptionId = option.Id,
                    OptionOrder = optionOrder ?? ParameterTypeOptions.Count(p => p.ParameterTypeId == parameterTypeId)
                });
            }
            // Returns only the count of this last save.
            return SaveChanges();
        }

        /// <summary>
        /// Gives every configured group and parameter of the memory map its rows in MemoryMapParameters:
        /// a parameter of a configured group (ParentGroupId 0), of a child group of it (ParentGroupId
        /// the configured group) and a configured parameter (GroupId 0). Rows already there keep their
        /// offsets; rows no longer configured are removed.
        /// </summary>
        private void _SyncMemoryMap(int memoryMapId)
        {
            // Loaded once, so the loops below run in memory and issue no query per configuration.
            var configurations = MemoryMapConfigurations.Where(c => c.MemoryMapId == memoryMapId).ToList();
            var groupParameters = GroupParameters.ToList();
            var children = GroupChildren.ToList();
            var wanted = new List<MemoryMapParameter>();
            foreach (var configuration in configurations)
            {
                // A row may carry a parameter, a group or both, and each part is handled
                // independently.
                if (configuration.ParameterId.HasValue)
                    wanted.Add(new MemoryMapParameter { ParameterId = configuration.ParameterId.Value });
                if (!configuration.GroupId.HasValue)
                    continue;
                int groupId = configuration.GroupId.Value;
                // Example: configured group 5 with parameters 11 and 12, and child group 8 with
                // parameter 20, give the (ParentGroupId, GroupId, ParameterId) rows (0,5,11),
                // (0,5,12) and (5,8,20). A configured parameter 30 gives (0,0,30). Only the first
                // level of child groups is expanded.
                wanted.AddRange(groupParameters.Where(gp => gp.GroupId == groupId).Select(gp => new MemoryMapParameter { GroupId = groupId, ParameterId = gp.ParameterId }));
                foreach (var child in children.Where(c => c.ParentGroupId == groupId))
                    wanted.AddRange(groupParameters.Where(gp => gp.GroupId == child.GroupId).Select(gp => new MemoryMapParameter { ParentGroupId = groupId, GroupId = child.GroupId, ParameterId = gp.ParameterId }));
            }
            // Rows match on the three ids alone. A stored row with no wanted counterpart is
            // removed, and its offsets go with it.
            var existing = MemoryMapParameters.Where(m => m.MemoryMapId == memoryMapId).ToList();
            foreach (var row in existing.Where(e => !wanted.Any(w => w.ParentGroupId == e.ParentGroupId && w.GroupId == e.GroupId && w.ParameterId == e.ParameterId)))
                MemoryMapParameters.Remove(row);
            // Only rows not already stored are added, so offsets entered for existing rows survive
            // a resync.
            foreach (var row in wanted.Where(w => !existing.Any(e => w.ParentGroupId == e.ParentGroupId && w.GroupId == e.GroupId && w.ParameterId == e.ParameterId)))
            {
                // MemoryMapId is set only on the rows being added, because the rows built above
                // leave it unset.
                row.MemoryMapId = memoryMapId;
                MemoryMapParameters.Add(row);
            }
            SaveChanges();
        }

        #endregion Helpers

        #region OEMs

        public List<OEMDetail> GetAllOEMs()
        {
            return OEMs.OrderBy(o => o.Id).Select(o => new OEMDetail
            {
                Id = o.Id, Name = o.Name, VersionText = o.VersionText, SplashScreenFileName = o.SplashScreenFileName, GenericCode = o.GenericCode, DefaultLanguageId = o.DefaultLanguageId
            }).ToList();
        }

        /// <summary>
        /// Every group of every product of every OEM, in group order. Id is the product group id.
        /// </summary>
        public List<OEMProductGroup> GetAllOEMProductGroups()
        {
            // The inner join lists only products that some OEM has, repeated once for each OEM
            // that has the product.
            return (from op in OEMProducts
                    join pg in ProductGroups on op.ProductId equals pg.ProductId
                    orderby op.OEMId, op.ProductId, pg.GroupOrder
                    select new OEMProductGroup { Id = pg.Id, OEMId = op.OEMId, ProductId = op.ProductId, GroupId = pg.GroupId, Order = pg.GroupOrder }).ToList();
        }

        /// <summary>
        /// The visible OEM product group parameters with the offsets of the product's memory map and
        /// the parameter's length and asset flags. No default value reads as 0.
        /// </summary>
        public List<OEMProductGroupParameterOffset> GetAllOEMProductGroupParameterOffsets()
        {
            // Hidden rows are excluded. For each row, mm is the memory map row of the product's
            // map with the same parent group, group and parameter.
            return (from o in OEMProductGroupParameters
                    join p in Parameters on o.ParameterId equals p.Id
                    join pr in Products on o.ProductId equals pr.Id
                    where o.IsVisible
                    let mm = MemoryMapParameters.FirstOrDefault(m => m.MemoryMapId == pr.MemoryMapId && m.ParentGroupId == o.ParentGroupId && m.GroupId == o.GroupId && m.ParameterId == o.ParameterId)
                    select new OEMProductGroupParameterOffset
                    {
                        OEMId = o.OEMId, ProductId = o.ProductId, ParentGroupId = o.ParentGroupId, GroupId = o.GroupId, ParameterId = o.ParameterId,
                        ParameterOrder = o.ParameterOrder, DefaultValueId = o.DefaultValueId ?? 0, AccessibilityLevelId = o.AccessibilityLevelId,
                        Offset_A = mm.Offset_A, Offset_B = mm.Offset_B, Mask_A = mm.Mask_A, Mask_B = mm.Mask_B, MemoryBank = mm.MemoryBank,
                        Length = p.Length, IsAsset = p.IsAsset, IsShared = p.IsShared
                    }).ToList();
        }

        /// <summary>
        /// Adds or updates the OEM. A productIds list (null leaves the mapping alone) becomes the
        /// OEM's products in that order; products kept keep their alias.
        /// </summary>
        public int AddUpdateOEM(int? id, string name, string versionText, string imageData, string splashScreenFileName, string productIds, string createdBy)
        {
            var oem = OEMs.Find(id ?? 0);
            if (oem == null)
            {
                // CreatedDate is set only for a new OEM, so an update keeps the original value.
                oem = new OEM { CreatedDate = DateTime.Now };
                OEMs.Add(oem);
            }
            oem.Name = name;
            oem.VersionText = versionText;
            oem.ImageData = imageData;
            oem.SplashScreenFileName = splashScreenFileName;
            oem.CreatedBy = createdBy;
            // The first save gives a new OEM its Id before any product mapping refers to it.
            int count = SaveChanges();
            // null leaves the products alone, while an empty string removes all of them, because
            // _Ids returns an empty list.
            if (productIds == null)
                return count;

            var ids = _Ids(productIds);
            var mapped = OEMProducts.Where(op => op.OEMId == oem.Id).ToList();
            // Example: the OEM has products 4, 6 and 9, and productIds is "9,2". Products 4 and 6
            // are removed. Product 9 keeps its alias and gets order 0. Product 2 is added with
            // order 1.
            OEMProducts.RemoveRange(mapped.Where(op => !ids.Contains(op.ProductId)));
            for (int i = 0; i < ids.Count; i++)
            {
                var oemProduct = mapped.FirstOrDefault(op => op.ProductId == ids[i]);
                if (oemProduct == null)
                {
                    oemProduct = new OEMProduct { OEMId = oem.Id, ProductId = ids[i], IsActive = true, CreatedBy = createdBy, CreatedDate = DateTime.Now };
                    OEMProducts.Add(oemProduct);
                }
                oemProduct.ProductOrder = i;
            }
            // The count covers both saves.
            return count + SaveChanges();
        }

        /// <summary>
        /// Deletes the OEM with its products, parameter settings and menu names. The user id is not
        /// stored anywhere.
        /// </summary>
        public int p_Del_OEM(int? oemId, Guid? userId)
        {
            // Dependent rows are removed along with the OEM, and everything is saved in one call.
            OEMProducts.RemoveRange(OEMProducts.Where(op => op.OEMId == oemId));
            OEMProductGroupParameters.RemoveRange(OEMProductGroupParameters.Where(o => o.OEMId == oemId));
            OEMMenuNames.RemoveRange(OEMMenuNames.Where(o => o.OEMId == oemId));
            OEMs.RemoveRange(OEMs.Where(o => o.Id == oemId));
            return SaveChanges();
        }

        public List<OEMProductDetail> GetMppedProductsForOEM(int? oemId)
        {
            return _OEMProductDetails().Where(op => op.OEMId == oemId).ToList();
        }

        public List<OEMProductDetail> GetAllOEMProducts()
        {
            return _OEMProductDetails().ToList();
        }

        /// <summary>
        /// &lt;OEMPAPDtls&gt;&lt;OEMPA OEMId ProdId Alias/&gt;...: ProdId is the product id.
        /// </summary>
        public int Update_OEMProductAliasDetails(string xml)
        {
            // Each OEMPA element updates every mapping row for its OEM and product.
            foreach (var e in XElement.Parse(xml).Elements("OEMPA"))
            {
                int? oemId = _Int(e, "OEMId"), productId = _Int(e, "ProdId");
                // The Alias attribute must be present; reading .Value on a missing attribute
                // throws.
                foreach (var oemProduct in OEMProducts.Where(op => op.OEMId == oemId && op.ProductId == productId))
                    oemProduct.AliasName = e.Attribute("Alias").Value;
            }
            return SaveChanges();
        }

        public int AddUpdateOEMProduct(int? id, int? oemId, int? productId, string aliasName, int? productOrder, string createdBy)
        {
            // Falls back to the OEM/product pair, so a caller without a known id updates the
            // existing mapping instead of adding a second one.
            var oemProduct = OEMProducts.Find(id ?? 0) ?? OEMProducts.FirstOrDefault(op => op.OEMId == oemId && op.ProductId == productId);
            if (oemProduct == null)
            {
                oemProduct = new OEMProduct { IsActive = true, CreatedDate = DateTime.Now };
                OEMProducts.Add(oemProduct);
            }
            // .Value throws when oemId or productId is null.
            oemProduct.OEMId = oemId.Value;
            oemProduct.ProductId = productId.Value;
            oemProduct.AliasName = aliasName;
            oemProduct.ProductOrder = productOrder ?? 0;
            oemProduct.CreatedBy = createdBy;
            return SaveChanges();
        }

        /// <summary>
        /// OEM specific menu names, one OEMMenu per row.
        /// </summary>
        public List<OEMMenu> GetAllOEMMenus()
        {
            // The first ToList runs the query, so the OEMMenu objects are built in memory.
            return OEMMenuNames.OrderBy(o => o.MenuId).ThenBy(o => o.OEMId).ToList()
                .Select(o => new OEMMenu { Id = o.Id, OEMId = o.OEMId, MenuId = o.MenuId, NameLocalizationDataId = o.NameLocalizationDataId, IsActive = o.IsActive }).ToList();
        }

        #endregion OEMs

        #region Parameters

        public List<ParameterDetail> GetAllParameters()
        {
            return ParameterDetails.OrderBy(p => p.Id).ToList();
        }

        /// <summary>
        /// The parameters of the product's groups and of their child groups, each once.
        /// </summary>
        public List<ParameterDetail> GetAllParametersForProduct(int? productId)
        {
            // These queries are only composed here; nothing runs until the ToList at the end,
            // which sends them together as one query.
            var groupIds = ProductGroups.Where(pg => pg.ProductId == productId).Select(pg => pg.GroupId);
            // Adds the direct child groups of the product's groups. Deeper levels are not
            // followed.
            var allGroupIds = groupIds.Concat(GroupChildren.Where(c => groupIds.Contains(c.ParentGroupId)).Select(c => c.GroupId));
            var parameterIds = GroupParameters.Where(gp => allGroupIds.Contains(gp.GroupId)).Select(gp => gp.ParameterId);
            // Contains tests membership, so a parameter found in several groups still comes back
            // once.
            return ParameterDetails.Where(p => parameterIds.Contains(p.Id)).OrderBy(p => p.Id).ToList();
        }

        public List<ProductParameterDetail> GetAllProductParameters()
        {
            // Distinct removes the repeats when a parameter sits in several groups of the same
            // product. Unlike GetAllParametersForProduct, child groups are not included.
            return (from pg in ProductGroups
                    join gp in GroupParameters on pg.GroupId equals gp.GroupId
                    select new ProductParameterDetail { ProductId = pg.ProductId, ParameterId = gp.ParameterId }).Distinct().ToList();
        }

        /// <summary>
        /// Adds or updates the parameter; heading and help text go to its LocalizationData rows.
        /// </summary>
        public int AddUpdateParameter(int? id, string name, string heading, bool? isAsset, bool? isShared, int? menuId, int? parameterTypeId, string helpText, int? defaultValueId, int? length, string createdBy)
        {
            var parameter = Parameters.Find(id ?? 0);
            if (parameter == null)
            {
                // New parameters start active, with the current time as their creation date.
                parameter = new Parameter { IsActive = true, CreatedDate = DateTime.Now };
                Parameters.Add(parameter);
            }
            parameter.Name = name;
            // A new parameter gets fresh text rows. An existing parameter has its current rows
            // rewritten.
            parameter.HeadingLocalizationDataId = _SetText(parameter.HeadingLocalizationDataId, heading, null, createdBy);
            parameter.HelpTextLocalizationDataId = _SetText(parameter.HelpTextLocalizationDataId, helpText, null, createdBy);
            parameter.IsAsset = isAsset ?? false;
            parameter.IsShared = isShared ?? false;
            parameter.MenuId = menuId;
            // 0 when no type is given.
            parameter.ParameterTypeId = parameterTypeId ?? 0;
            parameter.DefaultValueId = defaultValueId;
            parameter.Length = length;
            parameter.CreatedBy = createdBy;
            return SaveChanges();
        }

        public List<OEMProductGroupParameter> GetAllOEMProductGroupParameters()
        {
            return OEMProductGroupParameters.ToList();
        }

        /// <summary>
        /// Rebuilds OEMProductGroupParameters from the OEM products, their product groups, the child
        /// groups and the group parameters. Rows that stay keep their OEM settings; new rows take the
        /// product group default text (matched to an option name of the parameter's type), else the
        /// parameter's default value, accessibility level and visibility.
        /// </summary>
        public int PortDataTo_OEMProductGroupParameters()
        {
            // Every table involved is read once, and matching runs in memory.
            var oemProducts = OEMProducts.ToList();
            var productGroups = ProductGroups.ToList();
            var children = GroupChildren.ToList();
            var groupParameters = GroupParameters.ToList();
            var parameters = Parameters.ToDictionary(p => p.Id);
            var defaults = ProductGroupParameterDefaults.ToList();
            var options = ParameterTypeOptionDetails.ToList();
            // New rows are also appended to existing (further down), so a combination that is
            // reached again in the same run is found instead of being added twice.
            var existing = OEMProductGroupParameters.ToList();
            var kept = new List<OEMProductGroupParameter>();

            // Handles one group. It is called with parent 0 for a product's own groups and with
            // the parent group's id for each of that group's children.
            Action<OEMProduct, int, int> port = (oemProduct, parentGroupId, groupId) =>
            {
                foreach (var gp in groupParameters.Where(g => g.GroupId == groupId))
                {
                    // A group parameter that points to a missing parameter is skipped, so no OEM
                    // row is made for it.
                    if (!parameters.ContainsKey(gp.ParameterId))
                        continue;
                    var row = existing.FirstOrDefault(o => o.OEMId == oemProduct.OEMId && o.ProductId == oemProduct.ProductId && o.ParentGroupId == parentGroupId && o.GroupId == groupId && o.ParameterId == gp.ParameterId);
                    if (row == null)
                    {
                        var parameter = parameters[gp.ParameterId];
                        // Defaults are matched on product, group and parameter only. A row under a
                        // child group therefore uses the default stored for the child group's own
                        // id.
                        var defaultText = defaults.FirstOrDefault(d => d.ProductId == oemProduct.ProductId && d.GroupId == groupId && d.ParameterId == gp.ParameterId);
                        // Example: the default text is "Off", and the parameter's type has an
                        // option named "Off" with TypeOptionId 14, so DefaultValueId becomes 14.
                        // With no default text, or no option of that name, the parameter's own
                        // DefaultValueId is used.
                        var defaultOption = defaultText == null ? null : options.FirstOrDefault(o => o.ParameterTypeId == parameter.ParameterTypeId && o.TypeOptionName == defaultText.DefaultValue);
                        row = new OEMProductGroupParameter
                        {
                            OEMId = oemProduct.OEMId, ProductId = oemProduct.ProductId, ParentGroupId = parentGroupId, GroupId = groupId, ParameterId = gp.ParameterId,
                            DefaultValueId = defaultOption != null ? defaultOption.TypeOptionId : parameter.DefaultValueId,
                            AccessibilityLevelId = parameter.AccessibilityLevelId, IsVisible = parameter.IsVisible ?? true
                        };
                        OEMProductGroupParameters.Add(row);
                        existing.Add(row);
                    }
                    // The order is refreshed from the group parameter on every row it reaches, new
                    // or kept.
                    row.ParameterOrder = gp.ParameterOrder;
                    kept.Add(row);
                }
            };

            foreach (var oemProduct in oemProducts)
            {
                foreach (var pg in productGroups.Where(p => p.ProductId == oemProduct.ProductId))
                {
                    port(oemProduct, 0, pg.GroupId);
                    foreach (var child in children.Where(c => c.ParentGroupId == pg.GroupId))
                        port(oemProduct, pg.GroupId, child.GroupId);
                }
            }
            // Rows that were not reached, because their OEM product, group or parameter mapping is
            // gone, are deleted. kept holds the same instances as existing, so Contains matches by
            // reference.
            OEMProductGroupParameters.RemoveRange(existing.Where(o => !kept.Contains(o)));
            return SaveChanges();
        }

        public List<Parameters_Dummy> GetAllParametersForSettingDefaults()
        {
            return Parameters.OrderBy(p => p.Id).Select(p => new Parameters_Dummy { ParameterId = p.Id, ParameterTypeId = p.ParameterTypeId }).ToList();
        }

        /// <summary>
        /// &lt;PLSDtls&gt;&lt;PLS ParaId DValId ALId Visiblity="1|0"/&gt;...: the parameter's own defaults
        /// (DValId 0 = none).
        /// </summary>
        public int Add_Update_ParameterDefaultSettings(string xml)
        {
            foreach (var e in XElement.Parse(xml).Elements("PLS"))
            {
                var parameter = Parameters.Find(_Int(e, "ParaId"));
                if (parameter == null)
                    continue;
                int defaultValueId = _Int(e, "DValId") ?? 0;
                // A missing DValId, or 0, stores null.
                parameter.DefaultValueId = defaultValueId > 0 ? defaultValueId : (int?)null;
                // A missing ALId stores 0.
                parameter.AccessibilityLevelId = _Int(e, "ALId") ?? 0;
                // The attribute is spelled "Visiblity" in the XML and must be present. Any value
                // other than "1" makes the parameter hidden.
                parameter.IsVisible = e.Attribute("Visiblity").Value == "1";
            }
            return SaveChanges();
        }

        /// <summary>
        /// The parameters of one group of an OEM product with their OEM defaults.
        /// </summary>
        public List<OEMProductGroupParameters_Dummy> GetAllParametersForSettingDefaults(int? oemId, int? productId, int? groupId)
        {
            // Only rows with ParentGroupId 0, so settings for the group where it appears as a
            // child group are not listed.
            return (from o in OEMProductGroupParameters
                    join p in Parameters on o.ParameterId equals p.Id
                    where o.OEMId == oemId && o.ProductId == productId && o.GroupId == groupId && o.ParentGroupId == 0
                    orderby o.ParameterOrder
                    select new OEMProductGroupParameters_Dummy
                    {
                        OEMId = o.OEMId, ProductId = o.ProductId, GroupId = o.GroupId, ParameterId = o.ParameterId, ParameterTypeId = p.ParameterTypeId,
                        DefaultValueId = o.DefaultValueId, AccessibilityLevelId = o.AccessibilityLevelId, IsVisible = o.IsVisible
                    }).ToList();
        }

        /// <summary>
        /// &lt;OGPPLSDtls&gt;&lt;OGPPLS OemId GrpId PrdId ParaId DValId ALId Visiblity/&gt;...: the settings of
        /// a parameter in one OEM product group (DValId 0 = none).
        /// </summary>
        public int Update_OEMProductGroupParameterDefaultSettings(string xml)
        {
            foreach (var e in XElement.Parse(xml).Elements("OGPPLS"))
            {
                int? oemId = _Int(e, "OemId"), groupId = _Int(e, "GrpId"), productId = _Int(e, "PrdId"), parameterId = _Int(e, "ParaId");
                int defaultValueId = _Int(e, "DValId") ?? 0;
                // There is no ParentGroupId filter, so the settings apply both to the group's own
                // rows and to rows where it appears as a child group.
                foreach (var row in OEMProductGroupParameters.Where(o => o.OEMId == oemId && o.ProductId == productId && o.GroupId == groupId && o.ParameterId == parameterId))
                {
                    row.DefaultValueId = defaultValueId > 0 ? defaultValueId : (int?)null;
                    // A missing ALId stores null here, unlike the parameter's own settings, which
                    // store 0.
                    row.AccessibilityLevelId = _Int(e, "ALId");
                    row.IsVisible = e.Attribute("Visiblity").Value == "1";
                }
            }
            return SaveChanges();
        }

        #endregion Parameters

        #region Parameter types and options

        public List<ParameterTypeOptionDetail> GetAllParameterTypeOptions()
        {
            // Grouped by type and in option order within each type.
            return ParameterTypeOptionDetails.OrderBy(p => p.ParameterTypeId).ThenBy(p => p.OptionOrder).ToList();
        }

        public List<ParameterTypeOptionDetail> GetAllParameterTypeOptionsByParameterType(int? parameterTypeId)
        {
            return ParameterTypeOptionDetails.Where(p => p.ParameterTypeId == parameterTypeId).OrderBy(p => p.OptionOrder).ToList();
        }

        public List<TypeOptionDetail> GetNotMppedOptionsForParameterType(int? parameterTypeId)
        {
            // The sub-query is only composed here and runs inside the outer query as a NOT IN
            // test.
            var mapped = ParameterTypeOptions.Where(p => p.ParameterTypeId == parameterTypeId).Select(p => p.TypeOptionId);
            return _TypeOptionDetails().Where(o => !mapped.Contains(o.Id)).OrderBy(o => o.Id).ToList();
        }

        public List<ParameterTypeOptionDetail> GetMppedOptionsForParameterType(int? parameterTypeId)
        {
            // Returns the same list as the by-type query.
            return GetAllParameterTypeOptionsByParameterType(parameterTypeId);
        }

        public List<ParameterType> GetAllParameterTypes()
        {
            return ParameterTypes.OrderBy(p => p.Id).ToList();
        }

        /// <summary>
        /// Adds or updates the type. A typeOptionIds list (null leaves the options alone) becomes its
        /// options in that order.
        /// </summary>
        public int AddUpdateParameterType(int? id, string name, int? excelId, string typeOptionIds, string createdBy)
        {
            var parameterType = ParameterTypes.Find(id ?? 0);
            if (parameterType == null)
            {
                parameterType = new ParameterType();
                ParameterTypes.Add(parameterType);
            }
            parameterType.Name = name;
            parameterType.ExcelId = excelId;
            parameterType.CreatedBy = createdBy;
            // The first save gives a new type its Id before any option link refers to it.
            int count = SaveChanges();
            if (typeOptionIds == null)
                return count;

            var ids = _Ids(typeOptionIds);
            var mapped = ParameterTypeOptions.Where(p => p.ParameterTypeId == parameterType.Id).ToList();
            // Example: options 3 and 5 are linked, and typeOptionIds is "5,8,3". Option 5 gets
            // order 0, option 8 is added with order 1, and option 3 gets order 2. Links not in the
            // list are removed.
            ParameterTypeOptions.RemoveRange(mapped.Where(p => !ids.Contains(p.TypeOptionId)));
            for (int i = 0; i < ids.Count; i++)
            {
                var option = mapped.FirstOrDefault(p => p.TypeOptionId == ids[i]);
                if (option == null)
                {
                    option = new ParameterTypeOption { ParameterTypeId = parameterType.Id, TypeOptionId = ids[i] };
                    ParameterTypeOptions.Add(option);
                }
                option.OptionOrder = i;
            }
            return count + SaveChanges();
        }

        /// <summary>
        /// Deletes the type and its option mapping. The user id is not stored anywhere.
        /// </summary>
        public int DeleteParameterType(int? parameterTypeId, Guid? userId)
        {
            // Parameters that use the type keep the id.
            ParameterTypeOptions.RemoveRange(ParameterTypeOptions.Where(p => p.ParameterTypeId == parameterTypeId));
            ParameterTypes.RemoveRange(ParameterTypes.Where(p => p.Id == parameterTypeId));
            return SaveChanges();
        }

        public List<TypeOptionDetail> GetAllTypeOptions()
        {
            return _TypeOptionDetails().OrderBy(o => o.Id).ToList();
        }

        public int Add_Update_TypeOption(int? id, string name, string data, int? optionValue, string createdBy)
        {
            var option = TypeOptions.Find(id ?? 0);
            if (option == null)
            {
                option = new TypeOption();
                TypeOptions.Add(option);
            }
            // German text is left as it is, because null is passed for it. The option is not
            // linked to any type here.
            option.NameLocalizationDataId = _SetText(option.NameLocalizationDataId, name, null, createdBy);
            option.Data = data;
            // Stored as given, negative values included.
            option.OptionValue = optionValue;
            option.CreatedBy = createdBy;
            return SaveChanges();
        }

        /// <summary>
        /// A NextGen option: text (English, German) and value text, added last to the type.
        /// </summary>
        public int p_Ins_Upd_ParameterTypeOption_For_HP3000_Import(int? id, int? parameterTypeId, string optionName, string optionNameGerman, int? optionValue, string data, string createdBy)
        {
            // Passing no order places a new link last.
            return _AddTypeOption(id, parameterTypeId, optionName, optionNameGerman, optionValue, data, createdBy, null);
        }

        /// <summary>
        /// A legacy option with data "A|B", at position optionOrder of the type.
        /// </summary>
        public int p_Ins_Upd_ParameterTypeOption_For_HP200_Import(int? id, int? parameterTypeId, string optionName, string optionNameGerman, int? optionValue, string data, string createdBy, int? optionOrder)
        {
            return _AddTypeOption(id, parameterTypeId, optionName, optionNameGerman, optionValue, data, createdBy, optionOrder);
        }

        #endregion Parameter types and options

        #region Products

        public List<ProductDetail> GetAllProducts()
        {
            return _ProductDetails().OrderBy(p => p.Id).ToList();
        }

        public List<ProductCategory> GetAllProductCategories()
        {
            return ProductCategories.OrderBy(p => p.Id).ToList();
        }

        /// <summary>
        /// Takes the parameter out of the product: its default texts, its legacy mapping and its OEM
        /// settings for the product (the groups are shared with other products and stay).
        /// </summary>
        public int DeleteProductGroupParameter(int? productId, int? parameterId)
        {
            // Removes the product's default texts for the parameter across all of its groups.
            ProductGroupParameterDefaults.RemoveRange(ProductGroupParameterDefaults.Where(d => d.ProductId == productId && d.ParameterId == parameterId));
            ProductParameter_temp.RemoveRange(ProductParameter_temp.Where(t => t.ProductId == productId && t.ParameterId == parameterId));
            OEMProductGroupParameters.RemoveRange(OEMProductGroupParameters.Where(o => o.ProductId == productId && o.ParameterId == parameterId));
            return SaveChanges();
        }

        /// <summary>
        /// Deletes the product with its OEM mappings, its groups mapping and its OEM settings.
        /// </summary>
        public int DeleteProduct(int? productId)
        {
            // Every OEM's mapping to the product is removed, along with its group mapping and its
            // OEM rows, and all of it is saved together.
            OEMProducts.RemoveRange(OEMProducts.Where(op => op.ProductId == productId));
            ProductGroups.RemoveRange(ProductGroups.Where(pg => pg.ProductId == productId));
            OEMProductGroupParameters.RemoveRange(OEMProductGroupParameters.Where(o => o.ProductId == productId));
            Products.RemoveRange(Products.Where(p => p.Id == productId));
            return SaveChanges();
        }

        public int DeleteProductGroup(int? productId, int? groupId)
        {
            ProductGroups.RemoveRange(ProductGroups.Where(pg => pg.ProductId == productId && pg.GroupId == groupId));
            // Rows where the group is the parent go too, which covers its child groups' parameters
            // under this product.
            OEMProductGroupParameters.RemoveRange(OEMProductGroupParameters.Where(o => o.ProductId == productId && (o.GroupId == groupId || o.ParentGroupId == groupId)));
            return SaveChanges();
        }

        /// <summary>
        /// Groups (IsParameter 0) and legacy-mapped parameters (IsParameter 1) not mapped to the
        /// product.
        /// </summary>
        public List<ProductGroupsAndParameter> GetNotMppedGroupsAndParametersForProduct(int? productId)
        {
            // The first ToList runs the group query, so Concat joins the two lists in memory:
            // groups sorted by name, then parameters sorted by name.
            var groupIds = ProductGroups.Where(pg => pg.ProductId == productId).Select(pg => pg.GroupId);
            var parameterIds = ProductParameter_temp.Where(t => t.ProductId == productId).Select(t => t.ParameterId);
            return Groups.Where(g => !groupIds.Contains(g.Id)).OrderBy(g => g.Name).Select(g => new ProductGroupsAndParameter { Id = g.Id, Name = g.Name, IsParameter = 0 }).ToList()
                .Concat(Parameters.Where(p => !parameterIds.Contains(p.Id)).OrderBy(p => p.Name).Select(p => new ProductGroupsAndParameter { Id = p.Id, Name = p.Name, IsParameter = 1 })).ToList();
        }

        /// <summary>
        /// The product's groups in group order (IsParameter 0), then its legacy-mapped parameters.
        /// </summary>
        public List<ProductGroupsAndParameter> GetMppedGroupsAndParametersForProduct(int? productId)
        {
            // The first ToList runs the group query, so Concat joins the two ordered lists in
            // memory.
            return (from pg in ProductGroups
                    join g in Groups on pg.GroupId equals g.Id
                    where pg.ProductId == productId
                    orderby pg.GroupOrder
                    select new ProductGroupsAndParameter { Id = g.Id, Name = g.Name, IsParameter = 0 }).ToList()
                .Concat(from t in ProductParameter_temp
                        join p in Parameters on t.ParameterId equals p.Id
                        where t.ProductId == productId
                        orderby t.ParameterOrder
                        select new ProductGroupsAndParameter { Id = p.Id, Name = p.Name, IsParameter = 1 }).ToList();
        }

        /// <summary>
        /// Adds or updates the product; its groups and legacy parameters become the given lists in
        /// order.
        /// </summary>
        public int Add_Update_Product_GroupAndMapParameter(int? id, string name, int? prodId, string frills, int? productCategoryId, int? noOfBytes, string productDescription, int? memoryMapId, string parameterIds, string groupIds, string createdBy)
        {
            var product = Products.Find(id ?? 0);
            if (product == null)
            {
                product = new Product { IsActive = true, CreatedDate = DateTime.Now };
                Products.Add(product);
            }
            product.Name = name;
            // Null ProdId, NoOfBytes and MemoryMapId are stored as 0.
            product.ProdId = prodId ?? 0;
            product.Frills = frills;
            product.ProductCategoryId = productCategoryId;
            product.NoOfBytes = noOfBytes ?? 0;
            // Writes the description text and keeps the id of its text row.
            product.ProductDescriptionLanguageDataId = _SetText(product.ProductDescriptionLanguageDataId, productDescription, null, createdBy);
            product.MemoryMapId = memoryMapId ?? 0;
            product.CreatedBy = createdBy;
            // The first save gives a new product its Id before the mapping rows refer to it.
            SaveChanges();

            // The mapping is replaced wholesale, not reconciled: all old rows are removed and new
            // rows are added with 0-based orders. A null or empty list leaves the product with no
            // groups. OEMProductGroupParameters are not touched here.
            ProductGroups.RemoveRange(ProductGroups.Where(pg => pg.ProductId == product.Id));
            ProductParameter_temp.RemoveRange(ProductParameter_temp.Where(t => t.ProductId == product.Id));
            var groups = _Ids(groupIds);
            for (int i = 0; i < groups.Count; i++)
                ProductGroups.Add(new ProductGroup { ProductId = product.Id, GroupId = groups[i], GroupOrder = i, IsActive = true, IsDiretct = true });
            var parameters = _Ids(parameterIds);
            for (int i = 0; i < parameters.Count; i++)
                ProductParameter_temp.Add(new ProductParameter_temp { ProductId = product.Id, ParameterId = parameters[i], ParameterOrder = i });
            return SaveChanges();
        }

        public int Add_Update_ProductGroup(int? productId, int? groupId, int? groupOrder)
        {
            // One row per product/group pair. An existing pair only has its order changed.
            var productGroup = ProductGroups.FirstOrDefault(pg => pg.ProductId == productId && pg.GroupId == groupId);
            if (productGroup == null)
            {
                productGroup = new ProductGroup { ProductId = productId.Value, GroupId = groupId.Value, IsActive = true, IsDiretct = true };
                ProductGroups.Add(productGroup);
            }
            productGroup.GroupOrder = groupOrder ?? 0;
            return SaveChanges();
        }

        public int Add_Update_ProductGroupParameterDefaults(int? id, int? productId, int? groupId, int? parameterId, string defaultValue)
        {
            // Falls back to the product, group and parameter triple when no row has the id.
            var row = ProductGroupParameterDefaults.Find(id ?? 0)
                ?? ProductGroupParameterDefaults.FirstOrDefault(d => d.ProductId == productId && d.GroupId == groupId && d.ParameterId == parameterId);
            if (row == null)
            {
                row = new ProductGroupParameterDefault { ProductId = productId.Value, GroupId = groupId.Value, ParameterId = parameterId.Value };
                ProductGroupParameterDefaults.Add(row);
            }
            row.DefaultValue = defaultValue;
            return SaveChanges();
        }

        /// <summary>
        /// The OEM's products with the same ProdId and Frills as the given configuration.
        /// </summary>
        public List<OEMProduct> GetSupportedProductsForCopyfigCopy(int? oemId, int? prodId, int? frills)
        {
            // Frills is stored as text, so the number is turned into its string form. Example: 3
            // becomes "3", so a stored "03" does not match. A null frills value gives "".
            string frillsText = frills.ToString();
            return (from op in OEMProducts
                    join p in Products on op.ProductId equals p.Id
                    where op.OEMId == oemId && p.ProdId == prodId && p.Frills == frillsText
                    select op).ToList();
        }

        public List<ProductGroupDetail> GetAllProductGroups()
        {
            return ProductGroupDetails.OrderBy(p => p.ProductId).ThenBy(p => p.Id).ToList();
        }

        public List<ProductDetail> GetNotMppedProductsForOEM(int? oemId)
        {
            // Composed into the outer query as a NOT IN test, and sorted by name.
            var mapped = OEMProducts.Where(op => op.OEMId == oemId).Select(op => op.ProductId);
            return _ProductDetails().Where(p => !mapped.Contains(p.Id)).OrderBy(p => p.Name).ToList();
        }

        public int Add_Update_ProductParameter_temp(int? productId, int? parameterId, int? order)
        {
            // One legacy row per product/parameter pair. An existing pair only has its order
            // changed.
            var row = ProductParameter_temp.FirstOrDefault(t => t.ProductId == productId && t.ParameterId == parameterId);
            if (row == null)
            {
                row = new ProductParameter_temp { ProductId = productId.Value, ParameterId = parameterId.Value };
                ProductParameter_temp.Add(row);
            }
            row.ParameterOrder = order ?? 0;
            return SaveChanges();
        }

        /// <summary>
        /// Ports the legacy product parameters: each product's parameters go, in order, into the group
        /// named like the product (made when missing), which is mapped to the product.
        /// </summary>
        public int Map_CDBoxProducts_To_TalriVan()
        {
            // ToList reads the product ids first, so the loop does not hold a reader open while it
            // saves.
            foreach (var productId in ProductParameter_temp.Select(t => t.ProductId).Distinct().ToList())
            {
                var product = Products.Find(productId);
                if (product == null)
                    continue;
                // Matched by name, so an existing group with the product's name is reused.
                var group = Groups.FirstOrDefault(g => g.Name == product.Name);
                if (group == null)
                {
                    group = new Group { Name = product.Name, Header = product.Name, AdditionalData = string.Empty, IsActive = true };
                    Groups.Add(group);
                    // Saving gives a new group its Id before it is mapped.
                    SaveChanges();
                }
                // Appended after the product's current groups. Example: with groups at orders 0
                // and 1, this group gets order 2. If the group is already mapped, only its order
                // moves.
                Add_Update_ProductGroup(productId, group.Id, ProductGroups.Count(pg => pg.ProductId == productId));
                foreach (var row in ProductParameter_temp.Where(t => t.ProductId == productId).ToList())
                {
                    // AddGroupParameter saves every time it is called, so each removal is saved by
                    // the next call or by the final save.
                    AddGroupParameter(row.ParameterId, group.Id, row.ParameterOrder);
                    ProductParameter_temp.Remove(row);
                }
            }
            return SaveChanges();
        }

        #endregion Products

        #region Groups

        public List<GroupDetail> GetAllGroups()
        {
            return GroupDetails.OrderBy(g => g.Id).ToList();
        }

        public List<GroupDetail> GetAllGroupsForGroupType(int? groupTypeId)
        {
            return GroupDetails.Where(g => g.GroupTypeId == groupTypeId).OrderBy(g => g.Id).ToList();
        }

        public List<GroupType> GetAllGroupTypes()
        {
            return GroupTypes.OrderBy(g => g.Id).ToList();
        }

        /// <summary>
        /// Every parameter of every group in parameter order, with the parameter's type and name.
        /// </summary>
        public List<GroupParameterDetail> GetAllGroupParameters()
        {
            // The inner join drops group parameters whose parameter no longer exists.
            return (from gp in GroupParameters
                    join p in Parameters on gp.ParameterId equals p.Id
                    orderby gp.GroupId, gp.ParameterOrder
                    select new GroupParameterDetail { Id = gp.Id, GroupId = gp.GroupId, ParameterId = gp.ParameterId, ParameterOrder = gp.ParameterOrder, ParameterTypeId = p.ParameterTypeId, ParameterName = p.Name }).ToList();
        }

        public List<ChildGroupDetail> GetAllChildGroups()
        {
            return (from c in GroupChildren
                    join g in Groups on c.GroupId equals g.Id
                    orderby c.ParentGroupId, c.GroupOrder
                    select new ChildGroupDetail { Id = c.Id, ParentGroupId = c.ParentGroupId, GroupId = c.GroupId, Name = g.Name, GroupOrder = c.GroupOrder }).ToList();
        }

        /// <summary>
        /// The child groups of the group for every OEM product that has the group.
        /// </summary>
        public List<OEMProductGroup> GetAllOEMProductChildGroups(int? groupId)
        {
            // Lists each child link once for every OEM product that has the parent group.
            return (from c in GroupChildren
                    join pg in ProductGroups on c.ParentGroupId equals pg.GroupId
                    join op in OEMProducts on pg.ProductId equals op.ProductId
                    where c.ParentGroupId == groupId
                    orderby op.OEMId, op.ProductId, c.GroupOrder
                    select new OEMProductGroup { Id = c.Id, OEMId = op.OEMId, ProductId = op.ProductId, GroupId = c.GroupId, Order = c.GroupOrder }).ToList();
        }

        public int AddGroupParameter(int? parameterId, int? groupId, int? parameterOrder)
        {
            // One row per group/parameter pair; an existing pair only has its order changed.
            var row = GroupParameters.FirstOrDefault(gp => gp.GroupId == groupId && gp.ParameterId == parameterId);
            if (row == null)
            {
                row = new GroupParameter { GroupId = groupId.Value, ParameterId = parameterId.Value };
                GroupParameters.Add(row);
            }
            row.ParameterOrder = parameterOrder;
            return SaveChanges();
        }

        /// <summary>
        /// Deletes the group with its parameters, its place in other groups, products and memory
        /// map configurations, and its OEM settings.
        /// </summary>
        public int DeleteGroup(int? groupId)
        {
            GroupParameters.RemoveRange(GroupParameters.Where(gp => gp.GroupId == groupId));
            // Removes the group's links in both directions: where it is a child, and where it is
            // the parent.
            GroupChildren.RemoveRange(GroupChildren.Where(c => c.GroupId == groupId || c.ParentGroupId == groupId));
            ProductGroups.RemoveRange(ProductGroups.Where(pg => pg.GroupId == groupId));
            // Configurations are removed, but the map's MemoryMapParameters rows stay until
            // _SyncMemoryMap runs for that map.
            MemoryMapConfigurations.RemoveRange(MemoryMapConfigurations.Where(c => c.GroupId == groupId));
            OEMProductGroupParameters.RemoveRange(OEMProductGroupParameters.Where(o => o.GroupId == groupId || o.ParentGroupId == groupId));
            Groups.RemoveRange(Groups.Where(g => g.Id == groupId));
            return SaveChanges();
        }

        public int DeleteGroupParameter(int? groupId, int? parameterId)
        {
            GroupParameters.RemoveRange(GroupParameters.Where(gp => gp.GroupId == groupId && gp.ParameterId == parameterId));
            return SaveChanges();
        }

        /// <summary>
        /// Adds (id -1) or updates the group; its parameters and child groups become the given lists
        /// in order.
        /// </summary>
        public int AddUpdateGroupandMapGroupNParameter(int? id, string name, string header, string additionalData, int? groupTypeId, string parameterIds, string groupIds)
        {
            // -1, 0 and null find no row, so a new group is added.
            var group = Groups.Find(id ?? 0);
            if (group == null)
            {
                group = new Group { IsActive = true };
                Groups.Add(group);
            }
            group.Name = name;
            group.Header = header;
            group.AdditionalData = additionalData;
            // 0 when no type is given.
            group.GroupTypeId = groupTypeId ?? 0;
            SaveChanges();

            // Both lists are replaced wholesale, with new rows taking 0-based orders. A null or
            // empty list leaves the group with no parameters or no child groups.
            GroupParameters.RemoveRange(GroupParameters.Where(gp => gp.GroupId == group.Id));
            GroupChildren.RemoveRange(GroupChildren.Where(c => c.ParentGroupId == group.Id));
            var parameters = _Ids(parameterIds);
            for (int i = 0; i < parameters.Count; i++)
                GroupParameters.Add(new GroupParameter { GroupId = group.Id, ParameterId = parameters[i], ParameterOrder = i });
            var groups = _Ids(groupIds);
            for (int i = 0; i < groups.Count; i++)
                GroupChildren.Add(new GroupChild { ParentGroupId = group.Id, GroupId = groups[i], GroupOrder = i });
            return SaveChanges();
        }

        /// <summary>
        /// The group's child groups (IsParameter 0) and parameters (IsParameter 1), in order.
        /// </summary>
        public List<GroupsAndParameter> GetMppedGroupsAndParametersForGroup(int? groupId)
        {
            return (from c in GroupChildren
                    join g in Groups on c.GroupId equals g.Id
                    where c.ParentGroupId == groupId
                    orderby c.GroupOrder
                    select new GroupsAndParameter { Id = g.Id, Name = g.Name, IsParameter = 0 }).ToList()
                .Concat(from gp in GroupParameters
                        join p in Parameters on gp.ParameterId equals p.Id
                        where gp.GroupId == groupId
                        orderby gp.ParameterOrder
                        select new GroupsAndParameter { Id = p.Id, Name = p.Name, IsParameter = 1 }).ToList();
        }

        /// <summary>
        /// The other groups (not the group itself) and the parameters not mapped to the group.
        /// </summary>
        public List<GroupsAndParameter> GetNotMppedGroupsAndParametersForGroup(int? groupId)
        {
            var childIds = GroupChildren.Where(c => c.ParentGroupId == groupId).Select(c => c.GroupId);
            var parameterIds = GroupParameters.Where(gp => gp.GroupId == groupId).Select(gp => gp.ParameterId);
            // The group itself is left out so it cannot be made its own child.
            return Groups.Where(g => g.Id != groupId && !childIds.Contains(g.Id)).OrderBy(g => g.Name).Select(g => new GroupsAndParameter { Id = g.Id, Name = g.Name, IsParameter = 0 }).ToList()
                .Concat(Parameters.Where(p => !parameterIds.Contains(p.Id)).OrderBy(p => p.Name).Select(p => new GroupsAndParameter { Id = p.Id, Name = p.Name, IsParameter = 1 })).ToList();
        }

        #endregion Groups

        #region Memory maps

        public List<MemoryMap> GetAllMemoryMaps()
        {
            return MemoryMaps.OrderBy(m => m.Id).ToList();
        }

        public int InsertExcelDataTo_MemoryMap(string mapName, int? address, int? currentOffset, int? setPointOffset, int? thresholdCount)
        {
            // Always adds a new row and never updates one.
            MemoryMaps.Add(new MemoryMap { Name = mapName, Address = address, CurrentOffset = currentOffset, SetPointOffset = setPointOffset, ThresholdCount = thresholdCount });
            return SaveChanges();
        }

        /// <summary>
        /// Adds the given groups and parameters to the memory map's configuration (ones already there
        /// stay) and gives them their offset rows.
        /// </summary>
        public int AddMemoryMapConfigurations(int? memoryMapId, string parameterIds, string groupIds)
        {
            var configurations = MemoryMapConfigurations.Where(c => c.MemoryMapId == memoryMapId).ToList();
            // Ids already configured on the map are skipped.
            foreach (int parameterId in _Ids(parameterIds).Where(p => !configurations.Any(c => c.ParameterId == p)))
                MemoryMapConfigurations.Add(new MemoryMapConfiguration { MemoryMapId = memoryMapId.Value, ParameterId = parameterId });
            foreach (int groupId in _Ids(groupIds).Where(g => !configurations.Any(c => c.GroupId == g)))
                MemoryMapConfigurations.Add(new MemoryMapConfiguration { MemoryMapId = memoryMapId.Value, GroupId = groupId });
            // The count covers only the configuration rows; the sync saves separately.
            int count = SaveChanges();
            // .Value throws when memoryMapId is null.
            _SyncMemoryMap(memoryMapId.Value);
            return count;
        }

        /// <summary>
        /// The configured groups (IsParameter 0) and parameters (IsParameter 1) of the memory map.
        /// </summary>
        public List<GroupsAndParameter> GetMappedGroupNParameterForMemoryMap(int? memoryMapId)
        {
            // The first ToList runs the group query: groups by name, then parameters by name.
            return (from c in MemoryMapConfigurations
                    join g in Groups on c.GroupId equals g.Id
                    where c.MemoryMapId == memoryMapId
                    orderby g.Name
                    select new GroupsAndParameter { Id = g.Id, Name = g.Name, IsParameter = 0 }).ToList()
                .Concat(from c in MemoryMapConfigurations
                        join p in Parameters on c.ParameterId equals p.Id
                        where c.MemoryMapId == memoryMapId
                        orderby p.Name
                        select new GroupsAndParameter { Id = p.Id, Name = p.Name, IsParameter = 1 }).ToList();
        }

        public List<GroupsAndParameter> GetNotMappedGroupNParameterForMemoryMap(int? memoryMapId)
        {
            // The null filters keep .Value from being applied to rows that lack that id.
            var groupIds = MemoryMapConfigurations.Where(c => c.MemoryMapId == memoryMapId && c.GroupId != null).Select(c => c.GroupId.Value);
            var parameterIds = MemoryMapConfigurations.Where(c => c.MemoryMapId == memoryMapId && c.ParameterId != null).Select(c => c.ParameterId.Value);
            return Groups.Where(g => !groupIds.Contains(g.Id)).OrderBy(g => g.Name).Select(g => new GroupsAndParameter { Id = g.Id, Name = g.Name, IsParameter = 0 }).ToList()
                .Concat(Parameters.Where(p => !parameterIds.Contains(p.Id)).OrderBy(p => p.Name).Select(p => new GroupsAndParameter { Id = p.Id, Name = p.Name, IsParameter = 1 })).ToList();
        }

        public List<MemoryMapParameters_Dummy> GetAllMemoryMapGroupsAndParameters(int? memoryMapId)
        {
            // Sorted by parent group, group and then parameter. Id is exposed so the offsets can
            // be written back by row id.
            return MemoryMapParameters.Where(m => m.MemoryMapId == memoryMapId).OrderBy(m => m.ParentGroupId).ThenBy(m => m.GroupId).ThenBy(m => m.ParameterId)
                .Select(m => new MemoryMapParameters_Dummy
                {
                    Id = m.Id, ParentGroupId = m.ParentGroupId, GroupId = m.GroupId, ParameterId = m.ParameterId,
                    Offset_A = m.Offset_A, Offset_B = m.Offset_B, Mask_A = m.Mask_A, Mask_B = m.Mask_B
                }).ToList();
        }

        /// <summary>
        /// &lt;MMPDtls&gt;&lt;MMP Id PGId GrpId PId OfA OfB MSA MSB/&gt;...: the offsets and masks of the rows by
        /// Id.
        /// </summary>
        public int AddMemoryMapGroupandParameterDtls(string xml)
        {
            foreach (var e in XElement.Parse(xml).Elements("MMP"))
            {
                // Rows are found by Id alone; PGId, GrpId and PId are not read.
                var row = MemoryMapParameters.Find(_Int(e, "Id"));
                if (row == null)
                    continue;
                // A missing attribute clears that value to null.
                row.Offset_A = _Int(e, "OfA");
                row.Offset_B = _Int(e, "OfB");
                row.Mask_A = _Int(e, "MSA");
                row.Mask_B = _Int(e, "MSB");
            }
            return SaveChanges();
        }

        #endregion Memory maps

        #region Menus

        public List<MenuDetail> GetAllMenus()
        {
            return _MenuDetails().ToList();
        }

        /// <summary>
        /// Menus that have child menus.
        /// </summary>
        public List<MenuDetail> GetParentMenus()
        {
            return _MenuDetails().Where(m => m.ChildCount > 0).ToList();
        }

        /// <summary>
        /// The top-level menus (no parent).
        /// </summary>
        public List<MenuDetail> GetFirstLevelParentMenus()
        {
            // Both null and 0 count as top level.
            return _MenuDetails().Where(m => m.ParentMenuId == null || m.ParentMenuId == 0).ToList();
        }

        public List<MenuDetail> GetAllMenusForSelectedParent(int? parentMenuId)
        {
            return _MenuDetails().Where(m => m.ParentMenuId == parentMenuId).ToList();
        }

        /// <summary>
        /// Adds the menu under its own id (a new id when 0 or less) or updates it; name and help text
        /// go to LocalizationData.
        /// </summary>
        public int AddUpdateMenu(MenuDetail menuDetail)
        {
            // A new menu is created when no row has the given id.
            var menu = Menus.Find(menuDetail.Id);
            if (menu == null)
            {
                // Example: with Id 0 and a highest stored id of 57, the menu gets 58. With no
                // menus at all it gets 1. A positive id that is not found is used as given.
                menu = new Menu { Id = menuDetail.Id > 0 ? menuDetail.Id : (Menus.Max(m => (int?)m.Id) ?? 0) + 1 };
                Menus.Add(menu);
            }
            menu.NameLocalizationDataId = _SetText(menu.NameLocalizationDataId, menuDetail.Name, null, menuDetail.CreatedBy);
            // A null help text leaves the existing help row alone. The name is always written.
            if (menuDetail.HelpText != null)
                menu.HelpTextLocalizationDataId = _SetText(menu.HelpTextLocalizationDataId, menuDetail.HelpText, null, menuDetail.CreatedBy);
            menu.ParentMenuId = menuDetail.ParentMenuId;
            menu.MenuOrder = menuDetail.MenuOrder;
            menu.MenuTagId = menuDetail.MenuTagId;
            menu.MenuValue = menuDetail.MenuValue;
            menu.AccessibilityLevelId = menuDetail.AccessibilityLevelId;
            menu.IsEnabled = menuDetail.IsEnabled;
            menu.HasOEMSpecificName = menuDetail.HasOEMSpecificName;
            menu.IsMenuForParameter = menuDetail.IsMenuForParameter;
            menu.CreatedBy = menuDetail.CreatedBy;
            return SaveChanges();
        }

        /// <summary>
        /// Deletes the menu and its OEM names.
        /// </summary>
        public int DeleteMenu(int? menuId)
        {
            // Child menus keep their ParentMenuId.
            OEMMenuNames.RemoveRange(OEMMenuNames.Where(o => o.MenuId == menuId));
            Menus.RemoveRange(Menus.Where(m => m.Id == menuId));
            return SaveChanges();
        }

        /// <summary>
        /// &lt;MenuDtls&gt;&lt;Menu Id MenuOrder/&gt;...
        /// </summary>
        public int Update_MenuOrderDetails(string xml)
        {
            foreach (var e in XElement.Parse(xml).Elements("Menu"))
            {
                // Unknown ids are skipped. A missing MenuOrder attribute stores null.
                var menu = Menus.Find(_Int(e, "Id"));
                if (menu != null)
                    menu.MenuOrder = _Int(e, "MenuOrder");
            }
            return SaveChanges();
        }

        #endregion Menus

        #region Messages, languages, versions, users

        public List<MessageDetail> GetAllMessages()
        {
            // TagId takes the device message number, and LocalizationDataId takes the title text
            // id.
            return Messages.OrderBy(m => m.Id).Select(m => new MessageDetail { Id = m.Id, TagId = m.MessageId, LocalizationDataId = m.TitleLocalizationDataId }).ToList();
        }

        /// <summary>
        /// Adds or updates (by id, or by message id when id is -1) a device message with its texts.
        /// </summary>
        public int Add_Update_Message(int? id, int? messageId, string title, string info, string help)
        {
            // Falls back to the message number when no row has the id.
            var message = Messages.Find(id ?? 0) ?? Messages.FirstOrDefault(m => m.MessageId == messageId);
            if (message == null)
            {
                message = new Message();
                Messages.Add(message);
            }
            message.MessageId = messageId ?? 0;
            // The text rows are written with no CreatedBy.
            message.TitleLocalizationDataId = _SetText(message.TitleLocalizationDataId, title, null, null);
            message.InfoLocalizationDataId = _SetText(message.InfoLocalizationDataId, info, null, null);
            message.HelpLocalizationDataId = _SetText(message.HelpLocalizationDataId, help, null, null);
            return SaveChanges();
        }

        public List<Language> GetAllLanguages()
        {
            return Languages.OrderBy(l => l.Id).ToList();
        }

        public List<LocalizationData> GetAllLocalizationData()
        {
            return LocalizationDatas.OrderBy(l => l.Id).ToList();
        }

        public List<AccessibilityLevel> GetAllAccessibilityLevel()
        {
            return AccessibilityLevels.OrderBy(a => a.Id).ToList();
        }

        /// <summary>
        /// The highest version number stored, 0 when none.
        /// </summary>
        public int GetLatestDBVersion()
        {
            // The cast to int? makes Max return null on an empty table instead of throwing, and
            // that null becomes 0.
            return DBVersions.Max(v => (int?)v.Version) ?? 0;
        }

        /// <summary>
        /// Stores the next version number for the database named and returns it.
        /// </summary>
        public string AddDBVersion(string name, string createdBy)
        {
            // The next number is taken over all rows, whatever their Name. Example: if the highest
            // stored Version is 7, the new row gets 8 and "8" is returned.
            var version = new DBVersion { Name = name, CreatedBy = createdBy, CreatedDate = DateTime.Now, Version = GetLatestDBVersion() + 1 };
            DBVersions.Add(version);
            SaveChanges();
            return version.Version.ToString();
        }

        public List<Role> GetUserRoles(string userId)
        {
            // Rows whose role no longer exists are dropped by the join.
            return (from ur in UserRoleLinks
                    join r in Roles on ur.RoleId equals r.Id
                    where ur.UserId == userId
                    select r).ToList();
        }

        #endregion Messages, languages, versions, users

        #region Import

        /// <summary>
        /// Empties the configuration tables (products, groups, parameters, types, options, memory maps,
        /// messages, OEMs and their mappings) so the import fills them again from id 1; it relies on
        /// that (the NextGen import takes product ids above 87, type ids above 79 and parameter ids
        /// above 155 as its own). Lookups, users, versions, errors and the menus with their texts
        /// stay.
        /// </summary>
        public int p_Clear_Complete_Database()
        {
            // The table names are fixed here. TRUNCATE runs directly against the database,
            // bypassing the change tracker, and resets each table's identity.
            string[] tables = { "Product", "ProductGroup", "ProductGroupParameterDefault", "ProductParameter_temp", "Group", "GroupChild", "GroupParameter",
                                "Parameter", "ParameterType", "ParameterTypeOption", "TypeOption", "MemoryMap", "MemoryMapConfiguration", "MemoryMapParameter",
                                "Message", "OEM", "OEMProduct", "OEMProductGroupParameter" };
            foreach (string table in tables)
                Database.ExecuteSqlCommand("TRUNCATE TABLE [dbo].[" + table + "]");
            // Rows this context still tracks are gone; later Find calls must not return them.
            foreach (var entry in ChangeTracker.Entries().ToList())
                entry.State = System.Data.Entity.EntityState.Detached;
            // OEMMenuName is not in the truncate list, so its texts are kept along with the menus'
            // texts. The query is composed and runs as part of the delete below.
            var menuTexts = Menus.Select(m => m.NameLocalizationDataId).Concat(Menus.Select(m => m.HelpTextLocalizationDataId))
                .Concat(OEMMenuNames.Select(o => o.NameLocalizationDataId));
            // Removed through the context, so the rows are loaded and deleted at SaveChanges, and
            // this table's identity is not reset.
            LocalizationDatas.RemoveRange(LocalizationDatas.Where(l => !menuTexts.Contains(l.Id)));
            return SaveChanges();
        }

        /// <summary>
        /// The porting after an import: gives every memory map the offset rows of its configuration
        /// and rebuilds the OEM product group parameters.
        /// </summary>
        public int Excel_RunALL()
        {
            // Only maps that still have at least one configuration are synced.
            foreach (int memoryMapId in MemoryMapConfigurations.Select(c => c.MemoryMapId).Distinct().ToList())
                _SyncMemoryMap(memoryMapId);
            // Returns only the port's count; the syncs save separately.
            return PortDataTo_OEMProductGroupParameters();
        }

        #endregion Import
    }
}
