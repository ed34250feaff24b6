using System.ComponentModel.DataAnnotations;

namespace SelvoRio.Common.Models
{
    public class ImportResultInfo
    {
        public int SuccessCount { get; set; }

        public int FailerCount { get; set; }

        public int TotalCount { get; set; }

    }
}
