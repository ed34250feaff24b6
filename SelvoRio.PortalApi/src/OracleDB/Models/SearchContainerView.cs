/*
 * A plain data holder for one query result row, with no behavior: every member is a public get/set
 * auto-property whose name matches its column name exactly as written, upper case and underscores
 * included.
 */
namespace SelvoRio.OracleDB.Models
{
    /// <summary>One container row of the terminal system (MTMS EQUIPMENT with its EQUIPMENT_USES and vessels), by column name.</summary>
    public class SearchContainerView
    {
        public string NBR { get; set; }
        public string OWNER_ID { get; set; }
        public string SZTP_ID { get; set; }
        public string LOC_TYPE { get; set; }
        public string STATUS { get; set; }
        public string SEAL_NBR1 { get; set; }
        public string SEAL_NBR2 { get; set; }
        public string SEAL_NBR3 { get; set; }
        public string SEAL_NBR4 { get; set; }
        public string COMMODITY { get; set; }
        public string SO_NBR { get; set; }
        public string LOAD_PORT_ID { get; set; }
        public string DISCHARGE_PORT_ID1 { get; set; }
        /// <summary>
        /// The weights are nullable decimals, so a NULL column can stay null instead of turning
        /// into zero.
        /// </summary>
        public decimal? GROSS_WEIGHT { get; set; }
        public decimal? VGM_WEIGHT { get; set; }
        public string IN_LOC_ID { get; set; }
        public string IN_LOC_TYPE { get; set; }
        public string OUT_LOC_ID { get; set; }
        public string OUT_LOC_TYPE { get; set; }
        public string VESSEL_NAME_IN { get; set; }
        public string VESSEL_NAME_OUT { get; set; }
        /// <summary>
        /// The only date here, and nullable for the same reason.
        /// </summary>
        public DateTime? IN_YARD_DATE { get; set; }
    }
}
