namespace SelvoRio.Common.Constants
{
    /// <summary>Fixed ids and codes the website reads (the seed rows of SelvoRioDbContext.sql).</summary>
    public static class DataConstants
    {
        public static class BlogCategories
        {
            public static readonly Guid New = new("00000000-0000-0000-000b-000000000001");
            public static readonly Guid Sale = new("00000000-0000-0000-000b-000000000002");
            public static readonly Guid Handbook = new("00000000-0000-0000-000b-000000000003");
        }

        public static class OrderStatus
        {
            /// <summary>Code of the ORDER_STATUS value a new website order gets.</summary>
            public const string New = "NEW";
        }
    }

    public static class FieldConstants
    {
        public const string IdentityField = "Id";
    }
}
