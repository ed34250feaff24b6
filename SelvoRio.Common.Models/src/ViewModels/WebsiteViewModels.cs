/*
 * The view models of the website pages and its JSON API, filled by AutoMapper from the entities of
 * the same name (Do*): the properties carry the entity's property names, and Xxx<Member> names are
 * flattened from the entity's navigation Xxx.
 */
namespace SelvoRio.Common.ViewModels
{
    /// <summary>
    /// A banner with its detail entries; Code is a text key kept beside the Guid Id.
    /// </summary>
    public class Banner
    {
        public Guid Id { get; set; }
        public string Code { get; set; }
        public string Title { get; set; }
        /// <summary>
        /// Kept in whatever order the source gives; nothing here sorts it, so a page that wants
        /// order must sort by each BannerDetail's Position.
        /// </summary>
        public IList<BannerDetail> DoBannerDetails { get; set; }
    }

    public class BannerDetail
    {
        public Guid Id { get; set; }
        public string Title { get; set; }
        public string Image { get; set; }
        public string Href { get; set; }
        public int Position { get; set; }
    }

    /// <summary>
    /// Menus and links form a tree: a menu lists its links in DoWebsiteLinks, and a link may open
    /// another WebsiteMenu through MenuChild, which has links of its own.
    /// </summary>
    public class WebsiteMenu
    {
        public Guid Id { get; set; }
        /// <summary>
        /// Null for a menu that has no parent.
        /// </summary>
        public Guid? ParentId { get; set; }
        public string Code { get; set; }
        public string Title { get; set; }
        public IList<WebsiteLink> DoWebsiteLinks { get; set; }
    }

    public class WebsiteLink
    {
        public Guid Id { get; set; }
        public string Title { get; set; }
        public string Href { get; set; }
        public string Target { get; set; }
        public int Position { get; set; }
        public string Image { get; set; }
        /// <summary>
        /// ChildId is a key and MenuChild an object; nothing here keeps the two in step, so either
        /// may be set without the other.
        /// </summary>
        public Guid? ChildId { get; set; }
        /// <summary>The submenu this link opens, if any.</summary>
        public WebsiteMenu MenuChild { get; set; }
    }

    public class EnumValue
    {
        public Guid Id { get; set; }
        public string Code { get; set; }
        /// <summary>
        /// Name and NameEng are two separate labels for the same value; the page that shows it
        /// chooses one.
        /// </summary>
        public string Name { get; set; }
        public string NameEng { get; set; }
    }

    /// <summary>
    /// Self-referencing: BlogCategoryChildren holds categories of the same type, so nesting may go
    /// to any depth.
    /// </summary>
    public class BlogCategory
    {
        public Guid Id { get; set; }
        public Guid? BlogCategoyParentId { get; set; }
        public string Title { get; set; }
        public string Slug { get; set; }
        public IList<BlogCategory> BlogCategoryChildren { get; set; }
    }

    /// <summary>
    /// The list form of a post: every blog field but the body, which the derived Blog adds as
    /// Content.
    /// </summary>
    public class BlogSortInfo
    {
        public Guid Id { get; set; }
        public Guid? BlogCategoryId { get; set; }
        /// <summary>
        /// BlogCategoryId and SubBlogCategoryId are two independent nullable keys, so a post may
        /// carry either, both or neither.
        /// </summary>
        public Guid? SubBlogCategoryId { get; set; }
        public string BlogCategoryTitle { get; set; }
        public string BlogCategorySlug { get; set; }
        public string Title { get; set; }
        public string Slug { get; set; }
        public string ShortDescription { get; set; }
        public string Image { get; set; }
        /// <summary>
        /// Nullable, so a post without a creation date maps to null rather than DateTime.MinValue.
        /// </summary>
        public DateTime? CreatedDate { get; set; }
    }

    public class Blog : BlogSortInfo
    {
        public string Content { get; set; }
    }

    public class DataServiceDetail
    {
        public Guid Id { get; set; }
        public string Title { get; set; }
        public string Content { get; set; }
    }

    /// <summary>
    /// Unlike the blog list form, this list form already carries its detail entries, so a loaded
    /// list may hold every DataServiceDetail with its Content.
    /// </summary>
    public class DataServiceSortInfo
    {
        public Guid Id { get; set; }
        public Guid? DataTypeId { get; set; }
        public string Title { get; set; }
        public string Slug { get; set; }
        public string ShortDescription { get; set; }
        public string Image { get; set; }
        public IList<DataServiceDetail> DoDataServiceDetails { get; set; }
    }

    public class DataService : DataServiceSortInfo
    {
        public string Content { get; set; }
    }

    public class TechServiceImage
    {
        public Guid Id { get; set; }
        public string Url { get; set; }
    }

    /// <summary>
    /// The list form without images; only the derived TechService carries DoTechServiceImages and
    /// Content.
    /// </summary>
    public class TechServiceSortInfo
    {
        public Guid Id { get; set; }
        public Guid? DataTypeId { get; set; }
        public string Title { get; set; }
        public string Slug { get; set; }
        public string ShortDescription { get; set; }
        public string Image { get; set; }
    }

    public class TechService : TechServiceSortInfo
    {
        public string Content { get; set; }
        public IList<TechServiceImage> DoTechServiceImages { get; set; }
    }

    public class ProductImage
    {
        public Guid Id { get; set; }
        public string Url { get; set; }
    }

    /// <summary>
    /// Holds only the attribute's key and this product's value; the attribute's name is not
    /// flattened here.
    /// </summary>
    public class ProductAttribute
    {
        public Guid Id { get; set; }
        public Guid AttributeId { get; set; }
        public string Value { get; set; }
    }

    public class ProductDescription
    {
        public Guid Id { get; set; }
        public Guid DescriptionId { get; set; }
        public string DescriptionTitle { get; set; }
        public string Content { get; set; }
    }

    /// <summary>
    /// Price and IsNew are nullable, so a product without a price has a null Price rather than 0,
    /// and an unset flag is null rather than false.
    /// </summary>
    public class Product
    {
        public Guid Id { get; set; }
        public string Title { get; set; }
        public string Slug { get; set; }
        public string ShortDescription { get; set; }
        public string Content { get; set; }
        public string Image { get; set; }
        public decimal? Price { get; set; }
        public bool? IsNew { get; set; }
        public IList<ProductImage> DoProductImages { get; set; }
        public IList<ProductAttribute> DoProductAttributes { get; set; }
        public IList<ProductDescription> DoProductDescriptions { get; set; }
    }

    public class RecruitmentSortInfo
    {
        public Guid Id { get; set; }
        public string Title { get; set; }
        public string Slug { get; set; }
        public string ShortDescription { get; set; }
        public DateTime? CreatedDate { get; set; }
    }

    public class Recruitment : RecruitmentSortInfo
    {
        public string Content { get; set; }
    }

    public class SinglePage
    {
        public Guid Id { get; set; }
        public string Title { get; set; }
        public string Slug { get; set; }
        public string Content { get; set; }
    }

    public class Province
    {
        public Guid Id { get; set; }
        public string Name { get; set; }
        public string Type { get; set; }
    }

    public class District
    {
        public Guid Id { get; set; }
        public Guid? ProvinceId { get; set; }
        public string Name { get; set; }
        public string Type { get; set; }
    }

    /// <summary>
    /// Lat and Long are text, so they must be parsed to double before GeoLocationHelper's
    /// Coordinate can use them; Distance is a plain double that reads 0 until the code filling it
    /// sets it.
    /// </summary>
    public class Contact
    {
        public Guid Id { get; set; }
        public Guid? ProvinceId { get; set; }
        public Guid? DistrictId { get; set; }
        public Guid? WardId { get; set; }
        public string ProviceName { get; set; }
        public string Title { get; set; }
        public string Address { get; set; }
        public string Phone { get; set; }
        public string Email { get; set; }
        public string Lat { get; set; }
        public string Long { get; set; }
        public double Distance { get; set; }
    }

    /// <summary>
    /// Each nullable key sits beside a flattened name, and when the key's navigation is null the
    /// matching name comes out null as well.
    /// </summary>
    public class HotlineVM
    {
        public Guid Id { get; set; }
        public Guid? ProvinceId { get; set; }
        public Guid? DistrictId { get; set; }
        public Guid? HotlineCategoryId { get; set; }
        public string ProvinceName { get; set; }
        public string DistrictName { get; set; }
        public string HotlineCategoryName { get; set; }
        public string Title { get; set; }
        public string Address { get; set; }
        public string Hotline { get; set; }
    }

    /// <summary>
    /// Amount is stored apart from Quantity and UnitPrice; for example, Quantity 3 at UnitPrice 50
    /// gives Amount 150 only if the code filling it computes it that way, since nothing here does.
    /// </summary>
    public class OrderDetail
    {
        public Guid Id { get; set; }
        public Guid ProductId { get; set; }
        public string ProductTitle { get; set; }
        public string ProductSlug { get; set; }
        /// <summary>
        /// The chosen attribute is optional: ProductAttributeId is nullable, and
        /// ProductAttributeName then comes out null.
        /// </summary>
        public Guid? ProductAttributeId { get; set; }
        public string ProductAttributeName { get; set; }
        public int Quantity { get; set; }
        public decimal UnitPrice { get; set; }
        public decimal Amount { get; set; }
    }

    /// <summary>
    /// The order with its customer fields flattened onto it and its lines in DoOrderDetails;
    /// TotalAmount is a separate stored figure and is not summed from the lines here.
    /// </summary>
    public class Order
    {
        public Guid Id { get; set; }
        public string OrderNo { get; set; }
        public DateTime OrderDate { get; set; }
        public string StatusName { get; set; }
        public string Note { get; set; }
        public decimal TotalAmount { get; set; }
        public Guid CustomerId { get; set; }
        public string CustomerFullName { get; set; }
        public string CustomerEmail { get; set; }
        public string CustomerPhoneNumber { get; set; }
        public string ContactAddress { get; set; }
        public IList<OrderDetail> DoOrderDetails { get; set; }
    }
}
