/*
 * Tech service registration query holding only an optional date.
 */
using System;


namespace SelvoRio.EntityFramework.ViewModels
{
    public class TechServiceRegisterFilter
    {
        public DateTime? Date { get; set; }
    }
}
