namespace SelvoRio.OracleDB.Models
{
    /// <summary>One vessel visit row of the terminal system (MTMS VESSEL_VISITS with its line visits and vessel), by column name.</summary>
    public class SearchVesselVisitView
    {
        public string ID { get; set; }
        public string NAME { get; set; }
        public string LLOYDS_ID { get; set; }
        public string IN_VOY_NBR { get; set; }
        public string OUT_VOY_NBR { get; set; }
        public string OUT_SRVC_ID { get; set; }
        public DateTime? ETA { get; set; }
        public DateTime? ETD { get; set; }
        public DateTime? ATA { get; set; }
        public DateTime? ATD { get; set; }
        public string NOTES { get; set; }
    }
}
