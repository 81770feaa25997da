/*
 * Connects DevExpress XPO to the SQL database of an Office Line mandant in two phases. First a
 * short-lived data layer created with AutoCreateOption.DatabaseAndSchema updates the schema for
 * the persistent classes of a chosen assembly namespace, and is then disposed. Then
 * XpoDefault.DataLayer and XpoDefault.Session are replaced by a new data layer created with
 * AutoCreateOption.None, so later sessions share this process-wide state. The SqlConnection for
 * both layers comes from a non-public static method that is called by reflection.
 */
using DevExpress.Xpo;
using DevExpress.Xpo.DB;
using Sagede.OfficeLine.ControlCenter.Shared;
using Sagede.OfficeLine.Engine;
using System;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using System.Reflection;

namespace garsavan.Basics.Sage.Data
{
    /// <summary>
    /// Helper class to connect XPO to a OfficeLine database.
    /// </summary>
    public class XpoConnectionHelper
    {
        /// <summary>
        /// Connects XPO to the database of the given mandant.
        /// </summary>
        public static void Connect(Mandant mandant, System.Type type = null, bool isGlobal = false)
        {
            // Without a type there is no assembly or namespace, so no persistent classes are
            // chosen for the schema update.
            if (type == null)
            {
                Connect(mandant, null, null, isGlobal);
            }
            else
            {
                // The type's own namespace becomes a substring filter, so nested namespaces below
                // it match as well.
                Connect(mandant, type.Assembly, type.Namespace, isGlobal);
            }
        }

        /// <summary>
        /// Connects XPO to the given mandant.
        /// </summary>
        public static void Connect(Mandant mandant, Assembly assembly, string autoModifyNamespacePart, bool isGlobal = false)
        {
            // Both the data layer and the session are disposed when the schema update finishes,
            // before the default layer is set.
            using (IDataLayer dataLayer = GetDataLayer(mandant, isGlobal, AutoCreateOption.DatabaseAndSchema))
            using (Session modifySession = new Session(dataLayer))
            {
                modifySession.UpdateSchema(GetAutoModifyTypes(assembly, autoModifyNamespacePart));

                modifySession.Disconnect();
            }

            // AutoCreateOption.None stops the default layer from creating or altering the schema.
            XpoDefault.DataLayer = GetDataLayer(mandant, isGlobal, AutoCreateOption.None);
            XpoDefault.Session = new Session(XpoDefault.DataLayer);
        }

        #region Hidden and new methods

        /// <summary>
        /// Retrieves the data layer of the given mandant with the given auto
        /// create option.
        /// </summary>
        private static IDataLayer GetDataLayer(Mandant mandant, bool isGlobal, AutoCreateOption autoCreateOption)
        {
            IDataLayer dataLayer = XpoDefault.GetDataLayer(GetMandantConnection(mandant, isGlobal), autoCreateOption);
            return dataLayer;
        }

        /// <summary>
        /// Retrieves the connection to the given mandant.
        /// </summary>
        private static SqlConnection GetMandantConnection(Mandant mandant, bool isGlobal)
        {
            OfficeLineConnectionInfo connectionInfo = new OfficeLineConnectionInfo(mandant);

            string assemblyName = "Sagede.OfficeLine.ControlCenter.Shared.dll";
            string typeName = "Sagede.OfficeLine.ControlCenter.Shared.ConnectionManager";
            string methodName = "GetRealConnection";

            string executingPath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
            // The assembly is loaded from the directory of the executing assembly, not through
            // normal assembly resolution.
            Assembly testassembly = Assembly.LoadFrom(executingPath + @"\" + assemblyName);
            Type type = testassembly.GetType(typeName);

            MethodInfo method = type.GetMethod(methodName, BindingFlags.NonPublic | BindingFlags.Static);

            // If the method is not found, or its result is not a SqlConnection, the result is
            // null.
            var mandantConnection = method?.Invoke(null, new object[] { connectionInfo, isGlobal }) as SqlConnection;
            return mandantConnection;
        }

        /// <summary>
        /// Retrieves all types to auto create in the database.
        /// </summary>
        private static Type[] GetAutoModifyTypes(Assembly assembly, string namespacePart)
        {
            // A null assembly or an empty namespace part yields no types rather than all types.
            if (assembly == null || string.IsNullOrEmpty(namespacePart))
            {
                return Type.EmptyTypes;
            }

            // With namespacePart "App.Data", a class in "App.Data.Models" that derives from
            // PersistentBase directly or indirectly is chosen, but PersistentBase itself is not.
            var types = assembly.GetTypes().Where(x => x.Namespace != null && x.Namespace.Contains(namespacePart) && x.IsSubclassOf(typeof(PersistentBase))).ToArray();
            return types;
        }

        #endregion Hidden and new methods
    }
}
