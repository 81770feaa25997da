/*
 * Exposes one shared ILogger, created lazily on first access from LogManager under the names
 * "OfficeLine" and "garsavan"; each access takes a lock, so concurrent first calls create only one
 * logger.
 */
using Sagede.Core.Logging;

namespace garsavan.Basics.Sage.Helpers
{
    public static class TraceLog
    {
        private static ILogger _logger;
        private static readonly object LockObject = new object();

        public static ILogger Logger
        {
            get
            {
                lock (LockObject)
                {
                    if (_logger == null)
                    {
                        _logger = LogManager.GetLogger("OfficeLine", "garsavan");
                    }

                    return _logger;
                }
            }
        }
    }
}
