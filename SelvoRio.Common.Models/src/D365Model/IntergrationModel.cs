/*
 * Abstract base for the request and response models in this namespace, holding the integration
 * key, log, status, type, legal entity and row counts.
 */
namespace SelvoRio.Common.Models.D365Model
{
    public abstract class IntergrationModel
    {
        public string IntegrationKey { get; set; }
        public string IntegrationLog { get; set; }
        public int IntegrationStatus { get; set; }
        public int IntegrationType { get; set; }
        public int TotalRows { get; set; }
        /// <summary>
        /// The three row counts are set independently; nothing keeps their sum equal to TotalRows.
        /// </summary>
        public int FailedRows { get; set; }
        public int SuccessRows { get; set; }
        public string LegalEntityID { get; set; }
    }
}
