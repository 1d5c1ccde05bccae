/*
 * Declares the entity classes of the HP3000Entities context. The Tables region holds rows stored
 * as they are, and the Results region holds the shapes that the context's queries project into. A
 * few result classes also carry [NotMapped] members that no column backs. The classes relate
 * through plain integer id columns with no navigation properties, so the query methods join them
 * explicitly and the delete methods remove dependent rows themselves. Most classes use the
 * property named Id as their key; ELMAH_Error marks its own.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Linq;
using Honeywell.TalriVan.HP3000SmartClient.USBCommunication;

namespace Honeywell.TalriVan.HP3000SmartClient.Model
{
    #region Tables

    /// <summary>
    /// Table entities of HP3000Entities. Text shown on the device lives in LocalizationData and is
    /// referenced by id; -1 or 0 in such an id means "no text".
    /// </summary>
    public class Product
    {
        /// <summary>
        /// Key of the product row, referenced as ProductId by ProductGroup, OEMProduct,
        /// ProductGroupParameterDefault and OEMProductGroupParameter.
        /// </summary>
        public int Id { get; set; }
        public string Name { get; set; }
        /// <summary>
        /// A plain number; GetSupportedProductsForCopyfigCopy matches it together with Frills.
        /// </summary>
        public int ProdId { get; set; }
        /// <summary>
        /// Stored as text; lookups that take a number turn it into its string form before
        /// comparing.
        /// </summary>
        public string Frills { get; set; }
        public int NoOfBytes { get; set; }
        /// <summary>
        /// Add_Update_Product_GroupAndMapParameter stores 0 when no memory map is given. The offset
        /// query joins MemoryMapParameters on this id.
        /// </summary>
        public int MemoryMapId { get; set; }
        /// <summary>
        /// _ProductDetails shows values of 0 or less as null.
        /// </summary>
        public int? ProductCategoryId { get; set; }
        /// <summary>
        /// Id of the LocalizationData row that holds the description; _SetText creates that row on
        /// the first save.
        /// </summary>
        public int? ProductDescriptionLanguageDataId { get; set; }
        public bool? AllowLogging { get; set; }
        public int? TraceMask { get; set; }
        public bool? IsAnalog { get; set; }
        public int? BayTypeId { get; set; }
        /// <summary>
        /// Set to true for new products by the add methods.
        /// </summary>
        public bool IsActive { get; set; }
        public string CreatedBy { get; set; }
        public DateTime CreatedDate { get; set; }
    }

    public class ProductCategory
    {
        public int Id { get; set; }
        public string Name { get; set; }
    }

    public class ProductGroup
    {
        public int Id { get; set; }
        public int ProductId { get; set; }
        public int GroupId { get; set; }
        /// <summary>
        /// The product's groups in order: the 0-based position in the groupIds list, or the
        /// product's group count when Map_CDBoxProducts_To_TalriVan appends a group.
        /// </summary>
        public int GroupOrder { get; set; }
        public bool IsActive { get; set; }
        /// <summary>
        /// Every writer in the procedures sets this to true.
        /// </summary>
        public bool IsDiretct { get; set; }
    }

    /// <summary>
    /// Default value text of a parameter within a product group, as the importer reads it.
    /// </summary>
    public class ProductGroupParameterDefault
    {
        public int Id { get; set; }
        public int ProductId { get; set; }
        public int GroupId { get; set; }
        public int ParameterId { get; set; }
        /// <summary>
        /// Compared as text with the English names of the parameter type's options when OEM rows
        /// are ported.
        /// </summary>
        public string DefaultValue { get; set; }
    }

    /// <summary>
    /// Legacy product to parameter mapping, ported into groups by Map_CDBoxProducts_To_TalriVan.
    /// </summary>
    public class ProductParameter_temp
    {
        public int Id { get; set; }
        public int ProductId { get; set; }
        public int ParameterId { get; set; }
        /// <summary>
        /// Becomes the GroupParameter order when the row is moved into a group.
        /// </summary>
        public int ParameterOrder { get; set; }
    }

    public class Group
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public string Header { get; set; }
        public string AdditionalData { get; set; }
        /// <summary>
        /// 0 when a group is saved without a type.
        /// </summary>
        public int GroupTypeId { get; set; }
        public int? HP2000GroupId { get; set; }
        public bool? IsAsset { get; set; }
        public bool IsActive { get; set; }
    }

    public class GroupType
    {
        public int Id { get; set; }
        public string Name { get; set; }
    }

    /// <summary>
    /// A group mapped into another group.
    /// </summary>
    public class GroupChild
    {
        public int Id { get; set; }
        public int ParentGroupId { get; set; }
        public int GroupId { get; set; }
        /// <summary>
        /// 0-based position in the child list given to AddUpdateGroupandMapGroupNParameter.
        /// </summary>
        public int GroupOrder { get; set; }
    }

    public class GroupParameter
    {
        public int Id { get; set; }
        public int GroupId { get; set; }
        public int ParameterId { get; set; }
        /// <summary>
        /// Nullable: AddGroupParameter stores whatever order it is passed, null included.
        /// </summary>
        public int? ParameterOrder { get; set; }
    }

    public class Parameter
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public string UniqueName { get; set; }
        /// <summary>
        /// Id of the LocalizationData row for the heading; help text works the same way in the next
        /// column.
        /// </summary>
        public int? HeadingLocalizationDataId { get; set; }
        public int? HelpTextLocalizationDataId { get; set; }
        public int? MenuId { get; set; }
        public int ParameterTypeId { get; set; }
        public string Offset_A { get; set; }
        public string Offset_B { get; set; }
        public int EEAddress_A { get; set; }
        public int EEAddress_B { get; set; }
        public int? Length { get; set; }
        /// <summary>
        /// Id of a TypeOption used as the default. Add_Update_ParameterDefaultSettings stores null
        /// for 0 or less.
        /// </summary>
        public int? DefaultValueId { get; set; }
        /// <summary>
        /// Set to 0 when the default settings XML has no ALId.
        /// </summary>
        public int AccessibilityLevelId { get; set; }
        /// <summary>
        /// The port treats null as visible.
        /// </summary>
        public bool? IsVisible { get; set; }
        public bool IsActive { get; set; }
        /// <summary>
        /// Saved as false when the caller passes null, and IsShared works the same way.
        /// </summary>
        public bool IsAsset { get; set; }
        public bool IsShared { get; set; }
        public string CreatedBy { get; set; }
        public DateTime CreatedDate { get; set; }
    }

    public class ParameterType
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public int? ExcelId { get; set; }
        public string CreatedBy { get; set; }
    }

    public class TypeOption
    {
        public int Id { get; set; }
        /// <summary>
        /// Id of the LocalizationData row with the option's name, which is also the text that
        /// default values are matched against.
        /// </summary>
        public int NameLocalizationDataId { get; set; }
        public string Data { get; set; }
        /// <summary>
        /// The import helper stores null for negative values. Add_Update_TypeOption stores the
        /// value unchanged.
        /// </summary>
        public int? OptionValue { get; set; }
        public string CreatedBy { get; set; }
    }

    public class ParameterTypeOption
    {
        public int Id { get; set; }
        public int ParameterTypeId { get; set; }
        public int TypeOptionId { get; set; }
        /// <summary>
        /// Position of the option within its type. Without an explicit order, the import gives a
        /// new link the type's current link count, which places it last.
        /// </summary>
        public int? OptionOrder { get; set; }
    }

    public class LocalizationData
    {
        public int Id { get; set; }
        /// <summary>
        /// _SetText always writes English but writes German only when a German text is supplied.
        /// </summary>
        public string English { get; set; }
        public string German { get; set; }
        public string Dutch { get; set; }
        public string CreatedBy { get; set; }
    }

    public class Language
    {
        public int Id { get; set; }
        public string Name { get; set; }
    }

    /// <summary>
    /// A row of the "Memory Map" sheet.
    /// </summary>
    public class MemoryMap
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public int? Address { get; set; }
        public int? CurrentOffset { get; set; }
        public int? SetPointOffset { get; set; }
        public int? ThresholdCount { get; set; }
    }

    /// <summary>
    /// A group (GroupId) or a parameter (ParameterId) configured on a memory map.
    /// </summary>
    public class MemoryMapConfiguration
    {
        public int Id { get; set; }
        public int MemoryMapId { get; set; }
        /// <summary>
        /// AddMemoryMapConfigurations fills exactly one of GroupId and ParameterId in each row it
        /// adds. _SyncMemoryMap handles both if both are present.
        /// </summary>
        public int? GroupId { get; set; }
        public int? ParameterId { get; set; }
    }

    /// <summary>
    /// EEPROM offsets and masks of a parameter of a configured group (ParentGroupId is the configured
    /// group when GroupId is one of its child groups, else 0).
    /// </summary>
    public class MemoryMapParameter
    {
        public int Id { get; set; }
        public int MemoryMapId { get; set; }
        public int ParentGroupId { get; set; }
        /// <summary>
        /// 0 for a parameter configured on the map by itself. Together with ParentGroupId and
        /// ParameterId, it identifies the row within a map.
        /// </summary>
        public int GroupId { get; set; }
        public int ParameterId { get; set; }
        /// <summary>
        /// Null until AddMemoryMapGroupandParameterDtls writes the offsets and masks. Rows added by
        /// _SyncMemoryMap carry only ids.
        /// </summary>
        public int? Offset_A { get; set; }
        public int? Offset_B { get; set; }
        public int? Mask_A { get; set; }
        public int? Mask_B { get; set; }
        public int? MemoryBank { get; set; }
    }

    public class Menu
    {
        /// <summary>
        /// The database does not assign the key: AddUpdateMenu uses the id it is given, or the
        /// current highest id plus one.
        /// </summary>
        [DatabaseGenerated(DatabaseGeneratedOption.None)]
        public int Id { get; set; }
        public int? NameLocalizationDataId { get; set; }
        public int? HelpTextLocalizationDataId { get; set; }
        /// <summary>
        /// null and 0 both mark a top-level menu.
        /// </summary>
        public int? ParentMenuId { get; set; }
        /// <summary>
        /// Menu lists sort by this value and then by Id.
        /// </summary>
        public int? MenuOrder { get; set; }
        public int? MenuTagId { get; set; }
        public int? MenuValue { get; set; }
        public int? AccessibilityLevelId { get; set; }
        public bool? IsEnabled { get; set; }
        public bool? HasOEMSpecificName { get; set; }
        public bool? IsMenuForParameter { get; set; }
        public string CreatedBy { get; set; }
    }

    /// <summary>
    /// OEM specific name of a menu; read into OEMMenu.
    /// </summary>
    public class OEMMenuName
    {
        public int Id { get; set; }
        public int OEMId { get; set; }
        public int MenuId { get; set; }
        public int? NameLocalizationDataId { get; set; }
        public bool IsActive { get; set; }
    }

    /// <summary>
    /// A device message (MessageId) with its title, info and help texts.
    /// </summary>
    public class Message
    {
        public int Id { get; set; }
        /// <summary>
        /// The device's message number. Add_Update_Message matches on it when no row has the given
        /// Id.
        /// </summary>
        public int MessageId { get; set; }
        public int TitleLocalizationDataId { get; set; }
        public int InfoLocalizationDataId { get; set; }
        public int HelpLocalizationDataId { get; set; }
    }

    public class OEM
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public string VersionText { get; set; }
        public string ImageData { get; set; }
        public string SplashScreenFileName { get; set; }
        public string GenericCode { get; set; }
        /// <summary>
        /// Not written by AddUpdateOEM.
        /// </summary>
        public int? DefaultLanguageId { get; set; }
        public string CreatedBy { get; set; }
        public DateTime CreatedDate { get; set; }
    }

    public class OEMProduct
    {
        public int Id { get; set; }
        public int OEMId { get; set; }
        public int ProductId { get; set; }
        /// <summary>
        /// Kept when AddUpdateOEM remaps the OEM's products and the product stays mapped.
        /// </summary>
        public string AliasName { get; set; }
        /// <summary>
        /// 0-based position in the productIds list passed to AddUpdateOEM.
        /// </summary>
        public int ProductOrder { get; set; }
        public bool IsActive { get; set; }
        public string CreatedBy { get; set; }
        public DateTime CreatedDate { get; set; }
    }

    /// <summary>
    /// A parameter as one OEM product shows it in a group (ParentGroupId 0 for a group of the
    /// product, else the group that holds this child group).
    /// </summary>
    public class OEMProductGroupParameter
    {
        public int Id { get; set; }
        public int OEMId { get; set; }
        public int ProductId { get; set; }
        public int ParentGroupId { get; set; }
        public int GroupId { get; set; }
        public int ParameterId { get; set; }
        public int? ParameterOrder { get; set; }
        /// <summary>
        /// TypeOption id, or null for no default. Ported rows take it from the default text or from
        /// the parameter.
        /// </summary>
        public int? DefaultValueId { get; set; }
        public int? AccessibilityLevelId { get; set; }
        /// <summary>
        /// Rows with IsVisible false are left out of GetAllOEMProductGroupParameterOffsets.
        /// </summary>
        public bool IsVisible { get; set; }
    }

    public class AccessibilityLevel
    {
        public int Id { get; set; }
        public string Name { get; set; }
    }

    public class DBVersion
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public int Version { get; set; }
        public string CreatedBy { get; set; }
        public DateTime CreatedDate { get; set; }
    }

    public class Role
    {
        public int Id { get; set; }
        public string Name { get; set; }
    }

    /// <summary>
    /// Windows user name (UserId) to role.
    /// </summary>
    public class UserRole
    {
        public int Id { get; set; }
        /// <summary>
        /// Compared as an exact string by GetUserRoles.
        /// </summary>
        public string UserId { get; set; }
        public int RoleId { get; set; }
    }

    /// <summary>
    /// Maps to the table name given here rather than the conventional one.
    /// </summary>
    [Table("ELMAH_Error")]
    public class ELMAH_Error
    {
        /// <summary>
        /// The key has to be marked because the property is not named Id.
        /// </summary>
        [Key]
        public Guid ErrorId { get; set; }
        public string Application { get; set; }
        public string Host { get; set; }
        public string Type { get; set; }
        public string Source { get; set; }
        public string Message { get; set; }
        public string User { get; set; }
        public int StatusCode { get; set; }
        public DateTime TimeUtc { get; set; }
        public int Sequence { get; set; }
        public string AllXml { get; set; }
    }

    #endregion Tables

    #region Results

    /// <summary>
    /// Rows the context computes from the tables; [NotMapped] marks what no table holds (binary
    /// records of the device database, UI flags).
    /// </summary>
    public class User
    {
        /// <summary>
        /// A string key, unlike the other entities.
        /// </summary>
        public string Id { get; set; }

        /// <summary>
        /// Role names from UserService, filled by UserUtility.InitializeUser.
        /// </summary>
        [NotMapped]
        public List<Role> Roles { get; set; }

        /// <summary>
        /// Compares each role's Name with the enum member's name, so the two must match exactly,
        /// case included. Returns false while Roles is still null.
        /// </summary>
        public bool IsUserInRole(UserRoles role)
        {
            return Roles != null && Roles.Any(r => r.Name == role.ToString());
        }
    }

    public class ProductDetail
    {
        public int Id { get; set; }
        public string Name { get; set; }
        /// <summary>
        /// Nullable versions of the Product columns, because the query projects into them.
        /// </summary>
        public int? ProdId { get; set; }
        public string Frills { get; set; }
        public int? NoOfBytes { get; set; }
        public int? MemoryMapId { get; set; }
        /// <summary>
        /// Null when the stored id is 0 or less.
        /// </summary>
        public int? ProductCategoryId { get; set; }
        public int? ProductDescriptionLanguageDataId { get; set; }
        /// <summary>
        /// The English text of the description row, or null when there is none.
        /// </summary>
        public string ProductDescription { get; set; }
        public bool? AllowLogging { get; set; }
        public int? TraceMask { get; set; }
        public bool? IsAnalog { get; set; }
        public int? BayTypeId { get; set; }
        public string CreatedBy { get; set; }
    }

    public class ProductGroupDetail
    {
        public int Id { get; set; }
        public int? ProductId { get; set; }
        public int? GroupId { get; set; }
        public int? GroupTypeId { get; set; }
        public string Name { get; set; }
        [NotMapped]
        public bool HasProductGroupErrors { get; set; }
        [NotMapped]
        public BOEMProductGroup BoemProductGroup { get; set; }
    }

    public class ProductParameterDetail
    {
        public int ProductId { get; set; }
        public int ParameterId { get; set; }
    }

    public class ProductGroupsAndParameter
    {
        public int Id { get; set; }
        public string Name { get; set; }
        /// <summary>
        /// 0 for a group and 1 for a parameter. Group rows come first in the mapped and unmapped
        /// lists.
        /// </summary>
        public int IsParameter { get; set; }
    }

    public class GroupDetail
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public string Header { get; set; }
        public string AdditionalData { get; set; }
        public int? GroupTypeId { get; set; }
        public int? HP2000GroupId { get; set; }
        public bool? IsAsset { get; set; }
        [NotMapped]
        public int HP2000GroupIndex { get; set; }
        [NotMapped]
        public BGroup BGroup { get; set; }
    }

    public class ChildGroupDetail
    {
        public int Id { get; set; }
        public int ParentGroupId { get; set; }
        /// <summary>
        /// The child group's id; Name is that group's name.
        /// </summary>
        public int GroupId { get; set; }
        public string Name { get; set; }
        public int GroupOrder { get; set; }
    }

    public class GroupParameterDetail
    {
        public int Id { get; set; }
        public int GroupId { get; set; }
        public int ParameterId { get; set; }
        public int? ParameterOrder { get; set; }
        /// <summary>
        /// Copied from the parameter in GetAllGroupParameters.
        /// </summary>
        public int? ParameterTypeId { get; set; }
        public string ParameterName { get; set; }
        public string HelpText { get; set; }
        [NotMapped]
        public bool IsDefaultValueAvailable { get; set; }
        [NotMapped]
        public bool IsOffsetAvailable { get; set; }
        [NotMapped]
        public BOEMProductGroupParameter BoemProductGroupParameter { get; set; }
    }

    public class GroupsAndParameter
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public int IsParameter { get; set; }
    }

    public class MemoryMapParameters_Dummy
    {
        /// <summary>
        /// The MemoryMapParameter row id that AddMemoryMapGroupandParameterDtls looks rows up by.
        /// </summary>
        public int Id { get; set; }
        public int? ParentGroupId { get; set; }
        public int? GroupId { get; set; }
        public int? ParameterId { get; set; }
        public int? Offset_A { get; set; }
        public int? Offset_B { get; set; }
        public int? Mask_A { get; set; }
        public int? Mask_B { get; set; }
    }

    public class MenuDetail
    {
        public int Id { get; set; }
        /// <summary>
        /// English text of NameLocalizationDataId; HelpText is the same for the help id.
        /// </summary>
        public string Name { get; set; }
        public int? NameLocalizationDataId { get; set; }
        public string HelpText { get; set; }
        public int? HelpTextLocalizationDataId { get; set; }
        public int? ParentMenuId { get; set; }
        /// <summary>
        /// Counts only direct children. GetParentMenus keeps menus where this is above 0.
        /// </summary>
        public int? ChildCount { get; set; }
        public int? MenuOrder { get; set; }
        public int? MenuTagId { get; set; }
        public int? MenuValue { get; set; }
        public int? AccessibilityLevelId { get; set; }
        /// <summary>
        /// Name of the menu's accessibility level, or null when the level is not found.
        /// </summary>
        public string AccessibilityLevelName { get; set; }
        public bool? IsEnabled { get; set; }
        public bool? HasOEMSpecificName { get; set; }
        public bool? IsMenuForParameter { get; set; }
        public string CreatedBy { get; set; }
        [NotMapped]
        public int MenuAddress { get; set; }
        [NotMapped]
        public BMenu BMenu { get; set; }
    }

    public class MessageDetail
    {
        public int Id { get; set; }
        /// <summary>
        /// Holds Message.MessageId. LocalizationDataId holds the title text id.
        /// </summary>
        public int? TagId { get; set; }
        public int LocalizationDataId { get; set; }
    }

    public class OEMDetail
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public string VersionText { get; set; }
        public string SplashScreenFileName { get; set; }
        public string GenericCode { get; set; }
        public int? DefaultLanguageId { get; set; }
        [NotMapped]
        public BOEM BOEM { get; set; }
    }

    public class OEMProductDetail
    {
        public int Id { get; set; }
        public int? OEMId { get; set; }
        public int? ProductId { get; set; }
        /// <summary>
        /// Name comes from the product, and AliasName comes from the OEM's mapping.
        /// </summary>
        public string Name { get; set; }
        public string AliasName { get; set; }
        public int? ProdId { get; set; }
        public string Frills { get; set; }
        public int? ProductOrder { get; set; }
        public string ProductDescription { get; set; }
        [NotMapped]
        public BOEMProduct BOEMProduct { get; set; }
    }

    public class OEMProductGroup
    {
        /// <summary>
        /// Holds the product group id in GetAllOEMProductGroups and the group child id in
        /// GetAllOEMProductChildGroups.
        /// </summary>
        public int Id { get; set; }
        public int OEMId { get; set; }
        public int ProductId { get; set; }
        public int GroupId { get; set; }
        public int? Order { get; set; }
    }

    public class OEMProductGroupParameterOffset
    {
        public int OEMId { get; set; }
        public int ProductId { get; set; }
        public int ParentGroupId { get; set; }
        public int GroupId { get; set; }
        public int ParameterId { get; set; }
        public int? ParameterOrder { get; set; }
        /// <summary>
        /// Offsets, masks and bank are taken from the MemoryMapParameter row of the product's
        /// memory map that has the same three ids.
        /// </summary>
        public int? Offset_A { get; set; }
        public int? Offset_B { get; set; }
        public int? Mask_A { get; set; }
        public int? Mask_B { get; set; }
        public int? MemoryBank { get; set; }
        /// <summary>
        /// Length and the two flags come from the parameter itself.
        /// </summary>
        public int? Length { get; set; }
        /// <summary>
        /// Not nullable: 0 means no default.
        /// </summary>
        public int DefaultValueId { get; set; }
        public int? AccessibilityLevelId { get; set; }
        public bool? IsAsset { get; set; }
        public bool? IsShared { get; set; }
    }

    public class OEMProductGroupParameters_Dummy
    {
        public int OEMId { get; set; }
        public int ProductId { get; set; }
        /// <summary>
        /// Filled only from rows with ParentGroupId 0.
        /// </summary>
        public int GroupId { get; set; }
        public int ParameterId { get; set; }
        public int? ParameterTypeId { get; set; }
        public int? DefaultValueId { get; set; }
        public int? AccessibilityLevelId { get; set; }
        public bool IsVisible { get; set; }
    }

    public class ParameterDetail
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public string Heading { get; set; }
        public int? HeadingLocalizationDataId { get; set; }
        public string HelpText { get; set; }
        public int? HelpTextLocalizationDataId { get; set; }
        public int? MenuId { get; set; }
        public int? ParameterTypeId { get; set; }
        public int? DefaultValueId { get; set; }
        public int? Length { get; set; }
        public bool? IsAsset { get; set; }
        public bool? IsShared { get; set; }
        public string CreatedBy { get; set; }
    }

    public class Parameters_Dummy
    {
        public int ParameterId { get; set; }
        public int? ParameterTypeId { get; set; }
    }

    public class ParameterTypeOptionDetail
    {
        public int Id { get; set; }
        public int ParameterTypeId { get; set; }
        public string ParameterTypeName { get; set; }
        public int TypeOptionId { get; set; }
        /// <summary>
        /// English name of the option. The port compares default value texts against it.
        /// </summary>
        public string TypeOptionName { get; set; }
        public int? OptionOrder { get; set; }
        [NotMapped]
        public BTypeOption BTypeOption { get; set; }
    }

    public class TypeOptionDetail
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public int NameLocalizationDataId { get; set; }
        public string Data { get; set; }
        public int? OptionValue { get; set; }
        public string CreatedBy { get; set; }
    }

    #endregion Results
}
