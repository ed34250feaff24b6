namespace SelvoRio.Application.Contracts.Bussiness.Request
{
    /// <summary>
    /// One column of a report export: Name is the report row's property, DisplayName the sheet's header and
    /// Type the column's kind ("string", "int" or "decimal").
    /// </summary>
    public class SOReportDyamicColumn
    {
        public string Name { get; set; }
        public string DisplayName { get; set; }
        public string Type { get; set; }
    }
}
