using Microsoft.Extensions.Configuration;
using Oracle.ManagedDataAccess.Client;

namespace SelvoRio.OracleDB
{
    /// <summary>The terminal system's Oracle database (ConnectionStrings:Oracle).</summary>
    public interface IOracleDbContext
    {
        /// <summary>A new connection; the caller opens and disposes it.</summary>
        OracleConnection GetConn();

        /// <summary>A new command on the connection GetConn last gave this caller's flow.</summary>
        OracleCommand GetCommand();
    }

    // One instance serves every request: the connection of each call flow is kept apart.
    public class OracleDbContext : IOracleDbContext
    {
        private readonly string _connectionString;
        private readonly AsyncLocal<OracleConnection> _connection = new();

        public OracleDbContext(IConfiguration configuration)
        {
            _connectionString = configuration.GetConnectionString("Oracle");
        }

        public OracleConnection GetConn()
        {
            return _connection.Value = new OracleConnection(_connectionString);
        }

        public OracleCommand GetCommand()
        {
            return (_connection.Value ?? GetConn()).CreateCommand();
        }
    }
}
