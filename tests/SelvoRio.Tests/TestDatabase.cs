using Microsoft.EntityFrameworkCore;
using Npgsql;
using SelvoRio.EntityFramework.Models;
using Xunit;

namespace SelvoRio.Tests
{
    // A fresh test database on the local PostgreSQL, built and seeded as the programs do.
    public class TestDatabase
    {
        public static readonly string ConnectionString =
            Environment.GetEnvironmentVariable("SELVORIO_TEST_DB") ?? "Host=localhost;Database=selvorio_test;Username=selvorio;Password=selvorio";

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
