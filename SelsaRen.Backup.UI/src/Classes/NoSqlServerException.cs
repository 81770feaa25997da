using System;

namespace SelsaRen.Backup.UI
{
    /// <summary>A page that needs a loaded server was asked for while none is loaded.</summary>
    public class NoSqlServerException : Exception
    {
        public NoSqlServerException(string message) : base(message)
        {
        }
    }
}
