/*
 * Maps the database tables to entity sets and adds four query properties that reshape those tables
 * into detail types. Each detail property builds a new LINQ to Entities query from the sets below.
 * Nothing is sent to the database until the caller enumerates the result, so any filter or paging
 * the caller adds becomes part of the same SQL. Localized names come from the English column of
 * LocalizationData through subqueries. The joins are inner joins, so rows without a match are
 * dropped.
 */
using System.Data.Entity;
using System.Data.Entity.ModelConfiguration.Conventions;
using System.Linq;

namespace Honeywell.TalriVan.HP3000SmartClient.Model
{
    /// <summary>
    /// EF6 code-first context on the connection string HP3000Entities. The ...Details sets are
    /// computed from the tables; the stored-procedure calls are in HP3000Entities.Procedures.cs.
    /// </summary>
    public partial class HP3000Entities : DbContext
    {
        /// <summary>
        /// The "name=" form makes EF6 require a connection string named HP3000Entities in the
        /// configuration; if none is found, creating the context throws.
        /// </summary>
        public HP3000Entities()
            : base("name=HP3000Entities")
        {
        }

        /// <summary>
        /// Tables are named like their entity (Product, Group, ...).
        /// </summary>
        protected override void OnModelCreating(DbModelBuilder modelBuilder)
        {
            // Without removing this convention, EF6 would look for pluralized table names such as
            // Products instead of Product.
            modelBuilder.Conventions.Remove<PluralizingTableNameConvention>();
        }

        public DbSet<AccessibilityLevel> AccessibilityLevels { get; set; }
        public DbSet<DBVersion> DBVersions { get; set; }
        /// <summary>
        /// The property has the same name as its entity type, and the table is named after the
        /// type.
        /// </summary>
        public DbSet<ELMAH_Error> ELMAH_Error { get; set; }
        public DbSet<Group> Groups { get; set; }
        public DbSet<GroupChild> GroupChildren { get; set; }
        public DbSet<GroupParameter> GroupParameters { get; set; }
        public DbSet<GroupType> GroupTypes { get; set; }
        public DbSet<Language> Languages { get; set; }
        public DbSet<LocalizationData> LocalizationDatas { get; set; }
        public DbSet<MemoryMap> MemoryMaps { get; set; }
        public DbSet<MemoryMapConfiguration> MemoryMapConfigurations { get; set; }
        public DbSet<MemoryMapParameter> MemoryMapParameters { get; set; }
        public DbSet<Menu> Menus { get; set; }
        public DbSet<Message> Messages { get; set; }
        public DbSet<OEM> OEMs { get; set; }
        public DbSet<OEMMenuName> OEMMenuNames { get; set; }
        public DbSet<OEMProduct> OEMProducts { get; set; }
        public DbSet<OEMProductGroupParameter> OEMProductGroupParameters { get; set; }
        public DbSet<Parameter> Parameters { get; set; }
        public DbSet<ParameterType> ParameterTypes { get; set; }
        public DbSet<ParameterTypeOption> ParameterTypeOptions { get; set; }
        public DbSet<Product> Products { get; set; }
        public DbSet<ProductCategory> ProductCategories { get; set; }
        public DbSet<ProductGroup> ProductGroups { get; set; }
        public DbSet<ProductGroupParameterDefault> ProductGroupParameterDefaults { get; set; }
        public DbSet<ProductParameter_temp> ProductParameter_temp { get; set; }
        public DbSet<Role> Roles { get; set; }
        public DbSet<TypeOption> TypeOptions { get; set; }
        /// <summary>
        /// The property is named UserRoleLinks, but the table is still named after the UserRole
        /// entity.
        /// </summary>
        public DbSet<UserRole> UserRoleLinks { get; set; }

        public IQueryable<GroupDetail> GroupDetails
        {
            get
            {
                // This is a plain column copy of Group into GroupDetail, with no joins and no
                // filtering.
                return from g in Groups
                       select new GroupDetail { Id = g.Id, Name = g.Name, Header = g.Header, AdditionalData = g.AdditionalData, GroupTypeId = g.GroupTypeId, HP2000GroupId = g.HP2000GroupId, IsAsset = g.IsAsset };
            }
        }

        /// <summary>
        /// Heading and help text are the English texts; an id of -1 or 0 reads as null.
        /// </summary>
        public IQueryable<ParameterDetail> ParameterDetails
        {
            get
            {
                return from p in Parameters
                       select new ParameterDetail
                       {
                           // The id fields keep only positive values, but Heading and HelpText are
                           // looked up by the stored id. When no LocalizationData row has that id,
                           // FirstOrDefault yields null for the text.
                           Id = p.Id,
                           Name = p.Name,
                           HeadingLocalizationDataId = p.HeadingLocalizationDataId > 0 ? p.HeadingLocalizationDataId : null,
                           Heading = LocalizationDatas.Where(l => l.Id == p.HeadingLocalizationDataId).Select(l => l.English).FirstOrDefault(),
                           HelpTextLocalizationDataId = p.HelpTextLocalizationDataId > 0 ? p.HelpTextLocalizationDataId : null,
                           HelpText = LocalizationDatas.Where(l => l.Id == p.HelpTextLocalizationDataId).Select(l => l.English).FirstOrDefault(),
                           MenuId = p.MenuId,
                           ParameterTypeId = p.ParameterTypeId,
                           DefaultValueId = p.DefaultValueId,
                           Length = p.Length,
                           IsAsset = p.IsAsset,
                           IsShared = p.IsShared,
                           CreatedBy = p.CreatedBy
                       };
            }
        }

        /// <summary>
        /// Id is the type option's id, the id a default value (DefaultValueId) holds.
        /// </summary>
        public IQueryable<ParameterTypeOptionDetail> ParameterTypeOptionDetails
        {
            get
            {
                // Both joins are inner, so an option is listed only if its ParameterType and its
                // TypeOption both exist.
                return from pto in ParameterTypeOptions
                       join pt in ParameterTypes on pto.ParameterTypeId equals pt.Id
                       join o in TypeOptions on pto.TypeOptionId equals o.Id
                       select new ParameterTypeOptionDetail
                       {
                           // Id and TypeOptionId carry the same value. For example, option 7 of
                           // type 3 gives Id 7 and TypeOptionId 7.
                           Id = pto.TypeOptionId,
                           ParameterTypeId = pto.ParameterTypeId,
                           ParameterTypeName = pt.Name,
                           TypeOptionId = pto.TypeOptionId,
                           TypeOptionName = LocalizationDatas.Where(l => l.Id == o.NameLocalizationDataId).Select(l => l.English).FirstOrDefault(),
                           OptionOrder = pto.OptionOrder
                       };
            }
        }

        public IQueryable<ProductGroupDetail> ProductGroupDetails
        {
            get
            {
                // The inner join leaves out product groups whose GroupId matches no Group.
                return from pg in ProductGroups
                       join g in Groups on pg.GroupId equals g.Id
                       select new ProductGroupDetail { Id = pg.Id, ProductId = pg.ProductId, GroupId = pg.GroupId, GroupTypeId = g.GroupTypeId, Name = g.Name };
            }
        }
    }
}
