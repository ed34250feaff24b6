/*
 * Refresh token record of a user id, a private key and an expiry time, with no time zone rule of
 * its own.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace SelvoRio.Common.Models
{
    public class RefreshTokenInfo
    {
        public Guid UserId { get; set; }
        public string PrivateKey { get; set; }
        public DateTime ExpiredDate { get; set; }
    }
}
