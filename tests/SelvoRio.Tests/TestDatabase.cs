using Microsoft.EntityFrameworkCore;
using Npgsql;
using SelvoRio.EntityFramework.Models;
using Xunit;

namespace SelvoRio.Tests
{
    // A fresh test database on the local PostgreSQL, built and seeded as the programs do; one per
    // test project, since dotnet test runs the projects side by side (SELVORIO_TEST_DB_SUFFIX sets
    // one apart for a second checkout on the same server).
    public class TestDatabase
    {
        public static readonly string ConnectionString =
            $"Host=localhost;Database=selvorio_{typeof(TestDatabase).Assembly.GetName().Name.Replace('.', '_').ToLowerInvariant()}{Environment.GetEnvironmentVariable("SELVORIO_TEST_DB_SUFFIX")};Username=selvorio;Password=selvorio";

        public TestDatabase()
        {
            var builder = new NpgsqlConnectionStringBuilder(ConnectionString);
            var database = builder.Database;
            builder.Database = "postgres";
            using (var connection = new NpgsqlConnection(builder.ConnectionString))
            {
                connection.Open();
                using var command = connection.CreateCommand();
                command.CommandText = $"DROP DATABASE IF EXISTS \"{database}\" WITH (FORCE)";
                command.ExecuteNonQuery();
            }
            using var context = NewContext();
            SelvoRioDatabase.Initialize(context);
        }

        public SelvoRioDbContext NewContext() =>
            new(new DbContextOptionsBuilder<SelvoRioDbContext>().UseNpgsql(ConnectionString).Options);
    }

    [CollectionDefinition("database")]
    public class DatabaseCollection : ICollectionFixture<TestDatabase>
    {
    }
}
