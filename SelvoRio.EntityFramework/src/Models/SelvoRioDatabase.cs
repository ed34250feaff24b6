using Microsoft.EntityFrameworkCore;

namespace SelvoRio.EntityFramework.Models
{
    // Builds the schema from the model on an empty database, then runs SelvoRioDbContext.sql
    // (the procedure functions and the seed rows).
    public static class SelvoRioDatabase
    {
        public static void Initialize(SelvoRioDbContext context)
        {
            context.Database.EnsureCreated();
            using var stream = typeof(SelvoRioDatabase).Assembly.GetManifestResourceStream("SelvoRioDbContext.sql");
            using var reader = new StreamReader(stream);
            var connection = context.Database.GetDbConnection();
            connection.Open();
            try
            {
                using var command = connection.CreateCommand();
                command.CommandText = reader.ReadToEnd();
                command.ExecuteNonQuery();
            }
            finally
            {
                connection.Close();
            }
        }
    }
}
