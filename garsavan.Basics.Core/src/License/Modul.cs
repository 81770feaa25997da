/*
 * Guards a licensed module. The constructor checks the license named by the instance's attribute
 * and throws EExceptionLicense if the check fails. If the attribute also names a library, the
 * constructor hooks the app domain's assembly resolution. When that library is requested, its .ca
 * file next to the executing assembly is read, decrypted with a key built from the license's
 * module data, and loaded from memory. Dispose removes the hook once.
 */
using System;
using System.Reflection;
using System.IO;
using garsavan.Basics.Core.Wrappers.Encryption;
using garsavan.Logging;

namespace garsavan.Basics.Core.License
{
    public class Modul : IDisposable
    {
        #region Private Members

        /// <summary>
        /// Makes Dispose run its work only once.
        /// </summary>
        private bool _disposed;
        /// <summary>
        /// The simple name of the library that ResolveAssembly answers for. If it is null or empty,
        /// no resolver is registered.
        /// </summary>
        private readonly string _library;
        #endregion

        #region Private Methods

        private Assembly ResolveAssembly(object sender, ResolveEventArgs args)
        {
            Log.Verbose("ResolveAssembly für " + args.Name + " gestartet");
            var assemblyName = new AssemblyName(args.Name);
            // Accepts the requested name with or without ".dll". Any other request returns null,
            // so other resolvers or normal probing can handle it.
            if ((assemblyName.Name == _library) || (assemblyName.Name == _library + ".dll"))
            {
                Log.Verbose($"Öffne Datei: {Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + "\\" + _library}.ca (CallingAssembly: {Assembly.GetCallingAssembly().Location})");
                var fileStream = new FileStream(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + "\\" + _library + ".ca", FileMode.Open);
                var bytArr = new byte[fileStream.Length];
                var intLength = (int)fileStream.Length;
                var intCover = 0;
                // Read may return fewer bytes than requested, so the loop continues until the
                // buffer is full or the stream ends.
                while (intLength > 0)
                {
                    var intReadcount = fileStream.Read(bytArr, intCover, intLength);
                    if (intReadcount == 0)
                        break;
                    intCover = intCover + intReadcount;
                    intLength = intLength - intReadcount;
                }
                fileStream.Close();

                Log.Verbose("entschlüssele Assembly");
                // The key comes from the module data of this instance's license; the second
                // argument is a fixed salt.
                var InternalProperty = new Crypt3Des(LicenseCheck.GetModulData(LicenseAttributeReader.GetLicense(this)), "<crypt-salt>");
                var assemblyBytes = InternalProperty.DecryptData(bytArr);
                Log.Verbose("gebe entschlüsselte Assembly zurück");
                // Loads the assembly from the decrypted bytes in memory, not from a file path.
                return Assembly.Load(assemblyBytes);
            }
            Log.Verbose("ResolveAssembly gibt null zurück");
            return null;
        }

        private void Register()
        {
            Log.Verbose("Resolver für " + _library + " registriert");
            AppDomain.CurrentDomain.AssemblyResolve += ResolveAssembly;
        }

        private void Unregister()
        {
            AppDomain.CurrentDomain.AssemblyResolve -= ResolveAssembly;
            Log.Verbose("Resolver für " + _library + " unregistriert");
        }
        #endregion

        #region Construction
        public Modul()
        {
            var lizenz = LicenseAttributeReader.GetLicense(this);
            Log.Verbose("ctor Modul " + lizenz);
        
            // The out flag from CheckModul is passed on through the exception's
            // LizenzServerNichtErreichbar property.
            if (!LicenseCheck.CheckModul(lizenz, out bool serverNichtErreichbar))
            {
                Log.Warning("Licensecheck fehlgeschlagen");
                throw new EExceptionLicense(this) { LizenzServerNichtErreichbar = serverNichtErreichbar };
            }

            // The library name is read only after a successful check, so an unlicensed module
            // never registers a resolver.
            _library = LicenseAttributeReader.GetLibrary(this);
            if (!string.IsNullOrEmpty(_library))
                Register();
        }
        #endregion

        #region IDisposable Members

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (_disposed)
                return;

            // Runs whether or not disposing is true. Removing a handler that was never added has
            // no effect.
            Unregister();
            _disposed = true;
        }
        #endregion
    }
}
