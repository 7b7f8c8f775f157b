// Stand-in for SQL Server: a small TDS 7.4 server for the site's System.Data.SqlClient (as Mono runs
// it) that hands every statement and stored procedure call to MariaDB through MySqlConnector.
// Env: TDS_PORT (default 1433), MARIADB_CS (MySqlConnector connection string).
using System.Net;
using System.Net.Sockets;
using System.Text;
using MySqlConnector;

Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
int port = int.Parse(Environment.GetEnvironmentVariable("TDS_PORT") ?? "1433");
var csb = new MySqlConnectionStringBuilder(Environment.GetEnvironmentVariable("MARIADB_CS")
    ?? "Server=127.0.0.1;Port=3306;User ID=root;Database=dranovio")
{
    AllowUserVariables = true,
    NoBackslashEscapes = true,
    ConvertZeroDateTime = true,
    TreatTinyAsBoolean = true,
    GuidFormat = MySqlGuidFormat.None,
    CharacterSet = "utf8mb4",
    DefaultCommandTimeout = 0,
};
var listener = new TcpListener(IPAddress.Loopback, port);
listener.Start();
Console.WriteLine($"SQL Server stand-in listening on 127.0.0.1:{port}, MariaDB {csb.Server}:{csb.Port}/{csb.Database}");
int spid = 51;
while (true)
{
    var client = listener.AcceptTcpClient();
    var session = new Session(client, csb.ConnectionString, spid++);
    new Thread(session.Run) { IsBackground = true }.Start();
}
