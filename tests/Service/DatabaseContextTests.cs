using System.Net;
using System.Net.Sockets;
using System.Threading;
using PervasiveEntities.Entities;
using Xunit;

namespace Zendania.Tests.Service
{
    /// <summary>
    /// Job 5: the look-ups and the log are joined up to SQL Server; the test configuration points the
    /// test database at a listener here, which takes each connection and closes it again.
    /// </summary>
    public class DatabaseContextTests
    {
        [Fact]
        public void TestEnvironmentContext_LogsIntoTheTestDatabase_AndRefusesASenderWithoutIdWithoutAsking()
        {
            TcpListener testDatabase = new TcpListener(IPAddress.Loopback, 14330);
            testDatabase.Start();
            int connections = 0;
            new Thread(() =>
            {
                try
                {
                    while (true)
                    {
                        testDatabase.AcceptTcpClient().Close();
                        Interlocked.Increment(ref connections);
                    }
                }
                catch (SocketException)
                {
                }
            }) { IsBackground = true }.Start();

            try
            {
                using (var context = new global::PervasiveEntities.DatabaseContext(true))
                {
                    Assert.False(context.IsSenderValid(0, "geheim", "C042", out global::PervasiveEntities.ValidationResult result));
                    Assert.Equal(global::PervasiveEntities.ValidationResult.SenderPasswordValidationFailed, result);
                    Assert.Equal(0, connections);

                    // No SQL Server answers: the entry is lost, and LoggerWrite says so instead of throwing.
                    Assert.False(context.LoggerWrite(LogEntryArea.Transfer, "Result: Failed"));
                    Assert.True(connections > 0);
                }
            }
            finally
            {
                testDatabase.Stop();
            }
        }
    }
}
