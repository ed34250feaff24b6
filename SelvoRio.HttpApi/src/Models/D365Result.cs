/*
 * Wraps an outcome for the ERP caller as an integer status, 1 for success and 0 for failure, plus
 * a log array that is never null.
 */
using System;

namespace SelvoRio.HttpApi.Models
{
    public class D365Result
    {
        public D365Result(bool isSuccess = true, string[] errMsg = null)
        {
            IntegrationStatus = isSuccess ? 1 : 0;
            IntegrationLog = errMsg ?? Array.Empty<string>();
        }
        public int IntegrationStatus { get; set; }
        public string[] IntegrationLog { get; set; }
    }
}
