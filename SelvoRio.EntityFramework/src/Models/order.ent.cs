/*
 * Adds unmapped fields to DoOrder. Contact is not a mapped navigation even though ContactId is
 * mapped, so EF never loads it.
 */
using System.ComponentModel.DataAnnotations.Schema;

using SelvoRio.Common;
using SelvoRio.Common.Models;


namespace SelvoRio.EntityFramework.Models
{
    public partial class DoOrder
    {
        [NotMapped]
        public string ContactAddress { get; set; }
        [NotMapped]
        public DoContact Contact { get; set; }
        [NotMapped]
        public string StatusName { get; set; }
    }
}
