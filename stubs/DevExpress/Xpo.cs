// Stands in for DevExpress XPO (DevExpress.Xpo, DevExpress.Xpo.DB) as 020's XpoConnectionHelper uses it: a data
// layer over an ADO.NET connection and sessions on it. XPO maps persistent classes to tables; that engine is not
// rebuilt, so a session's UpdateSchema changes no table.
using System;
using System.Data;
using DevExpress.Xpo.DB;

namespace DevExpress.Xpo.DB
{
    public enum AutoCreateOption { DatabaseAndSchema, SchemaOnly, None, SchemaAlreadyExists }
}

namespace DevExpress.Xpo
{
    public interface IDataLayer : IDisposable
    {
        IDbConnection Connection { get; }
        AutoCreateOption AutoCreateOption { get; }
    }

    internal class SimpleDataLayer : IDataLayer
    {
        public SimpleDataLayer(IDbConnection connection, AutoCreateOption option) { Connection = connection; AutoCreateOption = option; }
        public IDbConnection Connection { get; }
        public AutoCreateOption AutoCreateOption { get; }
        public void Dispose() { }
    }

    /// <summary>A class whose objects XPO keeps in a table.</summary>
    public abstract class PersistentBase { }

    public class Session : IDisposable
    {
        public Session(IDataLayer dataLayer) { DataLayer = dataLayer; }
        public IDataLayer DataLayer { get; private set; }
        public void UpdateSchema(params Type[] types) { }
        public void Disconnect() => DataLayer = null;
        public void Dispose() => Disconnect();
    }

    public static class XpoDefault
    {
        public static IDataLayer DataLayer { get; set; }
        public static Session Session { get; set; }
        public static IDataLayer GetDataLayer(IDbConnection connection, AutoCreateOption option) => new SimpleDataLayer(connection, option);
    }
}
