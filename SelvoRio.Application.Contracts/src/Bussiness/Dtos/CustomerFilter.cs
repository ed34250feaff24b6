/*
 * Adds optional customer search terms and a selected customer id to the paging settings inherited
 * from PagedQueryModel; every term is nullable, so a caller can send any subset of them.
 */
using SelvoRio.Common.Models;

namespace SelvoRio.Application.Contracts.Bussiness.Dtos
{
    public class CustomerFilter : PagedQueryModel
    {
        public string? Keyword { get; set; }
        public Guid? CustomerIdSelected { get; set; }
        public string? KeywordAccount { get; set; }
        public string? KeywordTaxCode { get; set; }
        public string? KeywordAddress { get; set; }
        public string? KeywordTel { get; set; }
        public string? KeywordEmail { get; set; }
        public string? KeywordNameAndTaxCode { get; set; }
    }
}
