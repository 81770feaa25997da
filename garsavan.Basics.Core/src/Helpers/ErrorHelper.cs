using System;

namespace garsavan.Basics.Core.Helpers
{
    public static class ErrorHelper
    {
        /// <summary>The message of the exception and of each inner exception, one per line</summary>
        public static string Message(Exception ex)
        {
            return ex.InnerException == null ? ex.Message : ex.Message + "\r\n" + Message(ex.InnerException);
        }

        public static string Message(string msg, Exception ex)
        {
            return msg + "\r\n" + Message(ex);
        }
    }
}
