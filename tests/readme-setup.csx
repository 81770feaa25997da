// The desktop console's part of the README's walk-through: creates the central repository on the stand-in (with the
// script the console runs), registers this machine's instance as an agent's, writes crdconnection.dat, and creates a
// small database "Sample" to back up.
using SelsaRen.Backup.Shared;
var login = new SqlConnectionParams(SqlServerAuthentication.SqlServer, new LoginInfo("sa", "StandIn#2026"));
var instance = new SqlInstanceAddress(System.Environment.MachineName);
var master = new DatabaseConnection(new SqlConnectionInfo(instance, "master", login));
master.Connect();
if (!master.DatabaseExists(Utils.CRD_NAME)) master.ExecuteScript(System.IO.File.ReadAllText("SelsaRen.Backup.UI/src/Resources/SelsaRenBackupCentralRepository.sql"));
if (!master.DatabaseExists("Sample")) master.ExecuteScript("CREATE DATABASE [Sample]\r\nGO\r\nUSE [Sample]\r\nCREATE TABLE dbo.Item (Name nvarchar(20))\r\nINSERT INTO dbo.Item VALUES (N'kept')");
var crd = new SqlConnectionInfo(instance, Utils.CRD_NAME, login);
new SelsaRen.Backup.CentralRepositoryDatabase.CentralRepository(crd).AddOrUpdateAgent(new SqlConnectionInfo(instance, "master", login));
GenericDataContractSerializer.SerializeEncryptedSingle(crd, Utils.CrdConnectionFile);
