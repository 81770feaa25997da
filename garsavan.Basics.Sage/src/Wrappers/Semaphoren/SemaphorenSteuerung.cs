/*
 * Keeps one write semaphore at a time in static fields shared by all callers. LockSemaphore stores
 * the acquired semaphore, its lock description and the atom, and ReleaseSemaphore, which must
 * follow it, releases and clears them.
 */
using Sagede.Core.MultiUser;
using Sagede.OfficeLine.Engine;

namespace garsavan.Basics.Sage.Wrappers.Semaphoren
{
    public static class SemaphorenSteuerung
    {
        public static string Lockdescription { get; set; }

        public static Semaphore MySemaphore;

        public static string LockedStapel = null;
        public static bool ReleaseSemaphore(Mandant mandant, string atom, string name = "AC-Semaphore")
        {
            garsavan.Basics.Sage.Wrappers.Semaphoren.SemaphorenSteuerung.Lockdescription = "";
            mandant.MultiUserServiceMain.SemaphoreProvider.ReleaseLock(name, atom, SemaphoreLockMode.Write);

            // A failed semaphore is not disposed, and LockedStapel stays set.
            if (MySemaphore.Failed)
            {
                return false;
            }
            else
            {
                MySemaphore.Dispose();
                LockedStapel = null;
                return true;
            }
        }

        public static bool LockSemaphore(Mandant mandant, string atom, string name = "AC-Semaphore")
        {
            // LockedStapel and Lockdescription are stored even when the lock fails; only the
            // return value shows the failure.
            MySemaphore = mandant.MultiUserServiceMain.AquireSemaphore(name, atom, SemaphoreLockMode.Write);
            MySemaphore.Validate();
            garsavan.Basics.Sage.Wrappers.Semaphoren.SemaphorenSteuerung.Lockdescription = MySemaphore.LockDescription;
            LockedStapel = atom;
            return !MySemaphore.Failed;
        }
    }
}
