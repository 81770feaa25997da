namespace SelsaRen.Common.Db
{
    /// <summary>
    /// The SQL Server session a script viewer works in: the instance, the database and the login.
    /// </summary>
    public class CurrentSession
    {
        public CurrentSession(string server, string database, bool windowsAuthentication, string login, string password)
        {
            Server = server;
            Database = database;
            WindowsAuthentication = windowsAuthentication;
            Login = login;
            Password = password;
        }

        public string Server { get; }
        public string Database { get; }
        public bool WindowsAuthentication { get; }
        public string Login { get; }
        public string Password { get; }
    }
}
