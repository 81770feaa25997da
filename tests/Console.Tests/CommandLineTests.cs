using Xunit;

namespace Console.Tests
{
    /// <summary>
    /// A command line the program cannot take ends with its message and a nonzero exit code, before
    /// anything is stored or run.
    /// </summary>
    public class CommandLineTests
    {
        [Theory]
        [InlineData(@"/cmd:backup /backuptype:Full /destinations:C:\Backup\db1.bak /databases:db1 ", "BackupCommandServerSwitchIsMissing")]
        [InlineData(@"/cmd:restore /server:SQL01 /restoretype:LatestFull /databases:db1 ", "RestoreCommandRestoreFromIsMissing")]
        [InlineData(@"/cmd:tlog /tlogsource:server:SQL01 database:db1 local:C:\LogShip backupfilename:db1.trn compression:Default", "LogShippingRestoreCommandNotSet")]
        [InlineData(@"/cmd:backup /server:SQL01 /backuptype:Full /destinations:C:\b.bak /databases:db1 /scheduler:once dd:31 mm:2 yyyy:2030 hh:9 mm:0 ss:0 Description:x", "OneTimeSchedulerArgumentsNotCorrectlySet")]
        [InlineData(@"/cmd:print /print:alerts /filter: lastdays:0", "MinimumValueForLastNumberOfDaysArgumentIsOneDay")]
        public void WrongCommandLineEndsWithItsMessage(string line, string message)
        {
            string output;
            Assert.Equal(2, CliRunner.Run(line, out output));
            Assert.Equal(CliRunner.Text(message), output.Trim());
        }
    }
}
