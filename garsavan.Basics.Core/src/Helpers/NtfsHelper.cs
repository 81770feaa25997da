/*
 * Grants the built-in Users group full control over a directory, inherited by its files and
 * subfolders, and reports success as a bool instead of throwing.
 */
using System.IO;
using System.Security.AccessControl;
using System.Security.Principal;

namespace garsavan.Basics.Core.Helpers
{
    public static class NtfsHelper
    {
        public static bool SetFullRight4User(string path)
        {
            try
            {
                var fi = new DirectoryInfo(path);
                var security = Directory.GetAccessControl(path);

                // Resolving by well-known SID finds the group regardless of its localized name.
                var account = new SecurityIdentifier(WellKnownSidType.BuiltinUsersSid, null);

                security.AddAccessRule(new FileSystemAccessRule(
                    account, 
                    FileSystemRights.FullControl,
                    InheritanceFlags.ObjectInherit | InheritanceFlags.ContainerInherit, 
                    PropagationFlags.None, 
                    AccessControlType.Allow)
                );

                fi.SetAccessControl(security);
                return true;
            }
            catch
            {
                // Any failure, such as a missing directory or denied access, gives false, and no
                // rule is saved.
                return false;
            }
        }
    }
}
