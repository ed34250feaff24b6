/*
 * Holds plain request bodies. GetTokenRequestModel carries the identifier and secret that the
 * token endpoint turns into an email sign-in.
 */
using System;

namespace SelvoRio.HttpApi.Models
{
    public class CreateDirectoryModel
    {
        public string DirectoryPath { get; set; }
        public string NewDirectoryName { get; set; }
    }

    public class CommonRequestModel
    {
        public Guid Id { get; set; }
    }

    public class GetTokenRequestModel
    {
        public string Identifier { get; set; }
        public string Secret { get; set; }
    }
}
