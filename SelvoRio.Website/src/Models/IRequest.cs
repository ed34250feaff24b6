/*
 * Holds a request's cookies, headers and host as plain object values with no fixed shape.
 */
using System;

namespace SelvoRio.Models
{
    // ----------------------- Interface Data Model for Nodejs Middleware ------------------
    public class IRequest
    {
        public Object Cookies { get; set; }
        public Object Headers { get; set; }
        public Object Host { get; set; }
    }
}
