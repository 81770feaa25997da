// Stands in for Sage 100 (Office Line), Sagede.OfficeLine.Data.Entities: user-defined fields (in the
// engine's namespace) and the
// entity sets of the client database that the code reads (rows of a table mapped by column name
// onto an item's properties).
using System;
using System.Collections.Generic;
using System.Linq;
using Sagede.OfficeLine.Data.Entities.Base;
using Sagede.OfficeLine.Data.Entities.Main;

namespace Sagede.OfficeLine.Engine
{
    /// <summary>Field types; the Us* names of the host's older API are the same types.</summary>
    public enum UserDefinedFieldType
    {
        Unknown, Bool, Short, Int, Decimal, DateTime, String,
        UsLogical = Bool, Int16 = Short, UsShortInt = Short, Int32 = Int, UsLongInt = Int, UsDouble = Decimal,
        UsDateTime = DateTime, UsString = String,
    }

    public class UserDefinedField
    {
        public string Name { get; set; }
        public UserDefinedFieldType Typ { get; set; }
        public object Value { get; set; }
        public bool IsNullable { get; set; }
        public int Size { get; set; }
        public Type DataType => Typ == UserDefinedFieldType.Bool ? typeof(bool) : Typ == UserDefinedFieldType.Short ? typeof(short)
            : Typ == UserDefinedFieldType.Int ? typeof(int) : Typ == UserDefinedFieldType.Decimal ? typeof(decimal)
            : Typ == UserDefinedFieldType.DateTime ? typeof(DateTime) : typeof(string);
        public string TypeForSql => Typ == UserDefinedFieldType.Bool || Typ == UserDefinedFieldType.Short ? "smallint"
            : Typ == UserDefinedFieldType.Int ? "int" : Typ == UserDefinedFieldType.Decimal ? "money"
            : Typ == UserDefinedFieldType.DateTime ? "datetime" : $"varchar({Size})";
    }

    public class UserDefinedFieldCollection : List<UserDefinedField>
    {
        public bool Contains(string name) => this.Any(f => f.Name == name);
    }

    public class UserDefinedFieldValueCollection : List<UserDefinedField> { }

}

namespace Sagede.OfficeLine.Data
{
    public class ClauseParameter
    {
        public ClauseParameter(string name, object value) { Name = name; Value = value; }
        public string Name { get; }
        public object Value { get; }
    }

    /// <summary>Conditions (column = value, all of them) for reading an entity set.</summary>
    public class QueryParameterList : List<ClauseParameter>
    {
        public void AddClauseParameter(string name, object value) => Add(new ClauseParameter(name, value));
    }
}

namespace Sagede.OfficeLine.Data.Entities
{
    public class USysClassFieldsItem
    {
        public string Class { get; set; }
        public string Field { get; set; }
        public string DefaultValue { get; set; }
    }

    public class USysClassFieldsSet : List<USysClassFieldsItem> { }

    public class DruckprozesseDruckbelege2EntitySet : EntitySet<DruckprozesseDruckbelege2Item>
    {
        internal DruckprozesseDruckbelege2EntitySet(GenericConnection conn) : base(conn, "KHKDruckprozesseDruckbelege", "TAN") { }
        public new DruckprozesseDruckbelege2Set GetList(QueryParameterList where) { var set = new DruckprozesseDruckbelege2Set(); set.AddRange(Read(where)); return set; }
    }

    public class USysClassFieldsEntitySet : EntitySet<USysClassFieldsItem>
    {
        internal USysClassFieldsEntitySet(GenericConnection conn) : base(conn, "USysClassFields", "Field") { }
        public new USysClassFieldsSet GetList(QueryParameterList where) { var set = new USysClassFieldsSet(); set.AddRange(Read(where)); return set; }
    }

}

namespace Sagede.OfficeLine.Data.Entities.Main
{
    public class ArtikelItem
    {
        public string Artikelnummer { get; set; }
        public short? Chargenpflicht { get; set; }
    }

    public class MitarbeiterItem
    {
        public string Nummer { get; set; }
        public string UserName { get; set; }
    }

    public class KontokorrentItem
    {
        public string Kto { get; set; }
        public string Zahlungskond { get; set; }
        public string ZahlungskondValue => Zahlungskond;
        public string Inkassoart { get; set; }
        public string Nettobedingung { get; set; }
        public string NettobedingungValue => Nettobedingung;
        public string Skontobedingung1 { get; set; }
        public string Skontobedingung2 { get; set; }
        public short? ERechnungTyp { get; set; }
        public short ERechnungTypValue => ERechnungTyp ?? 0;
        public short? ERechnungAusgabe { get; set; }
        public short ERechnungAusgabeValue => ERechnungAusgabe ?? 0;
        public decimal Skontoprozent1 { get; set; }
        public decimal Skontoprozent2 { get; set; }
        public decimal Skontoprozent1Value => Skontoprozent1;
        public decimal Skontoprozent2Value => Skontoprozent2;
    }
}

namespace Sagede.OfficeLine.Data.Entities.Main
{
    public abstract class BelegeItem
    {
        public int BelID { get; set; }
        public string Belegart { get; set; }
        public short? Belegjahr { get; set; }
        public short BelegjahrValue => Belegjahr ?? 0;
        public int? Belegnummer { get; set; }
        public int BelegnummerValue => Belegnummer ?? 0;
        public string Formularvariante { get; set; }
        public string FormularvarianteValue => Formularvariante;
        public short Exemplare { get; set; }
        public string Sprache { get; set; }
        public string SpracheValue => Sprache;
    }

    public class DruckprozesseDruckbelege2Set : List<DruckprozesseDruckbelege2Item> { }

    public class VKBelegeItem : BelegeItem { }
    public class EKBelegeItem : BelegeItem { }

    public class MWMahnungenItem
    {
        public int TANMahnung { get; set; }
        public int TANMahnstapel { get; set; }
    }

    public class DruckprozesseDruckbelege2Item
    {
        public int TAN { get; set; }
        public int DruckprozessTAN { get; set; }
        public short Druckindex { get; set; }
        public short Exemplare { get; set; }
        public string BerichtName { get; set; }
        public short Warten { get; set; }
    }

    public class DruckbelegeKennzeichenItem : Sagede.OfficeLine.Data.Entities.Base.EntityItem
    {
        public short? Mandant { get; set; }
        public int? BelID { get; set; }
        public DateTime? Datum { get; set; }
        public int? Druckbeleg { get; set; }
        public short? Druckindex { get; set; }
        public short? Druckkennzeichen { get; set; }
        public short? Exemplare { get; set; }
        public string Mitarbeiter { get; set; }
        public short? Typ { get; set; }
        public string BerichtName { get; set; }
        public int? DruckbelegTAN { get; set; }
        public short? Warten { get; set; }
    }
}

namespace Sagede.OfficeLine.Data.Entities.Base
{
    /// <summary>The rows of one table as items.</summary>
    public class EntitySet<TItem> where TItem : new()
    {
        private readonly GenericConnection connection;
        private readonly string table, key;
        internal EntitySet(GenericConnection conn, string table, string key) { connection = conn; this.table = table; this.key = key; }

        protected List<TItem> Read(QueryParameterList where)
        {
            var cmd = connection.CreateSqlStringCommand($"SELECT * FROM {table}"
                + (where.Count == 0 ? "" : " WHERE " + string.Join(" AND ", where.Select((p, i) => $"[{p.Name}] = @p{i}"))));
            for (int i = 0; i < where.Count; i++) cmd.AppendInParameter("p" + i, where[i].Value?.GetType() ?? typeof(string), where[i].Value);
            var items = new List<TItem>();
            using (var r = cmd.ExecuteReader())
                while (r.Read())
                {
                    var item = new TItem();
                    foreach (var p in typeof(TItem).GetProperties().Where(p => p.CanWrite && r.Contains(p.Name)))
                    {
                        var v = r.GetValue(p.Name);
                        var t = Nullable.GetUnderlyingType(p.PropertyType) ?? p.PropertyType;
                        p.SetValue(item, v is DBNull ? null : Convert.ChangeType(v, t));
                    }
                    items.Add(item);
                }
            return items;
        }

        public List<TItem> GetList(QueryParameterList where) => Read(where);
        public List<TItem> GetList(short mandant) => Read(new QueryParameterList { new ClauseParameter("Mandant", mandant) });
        public TItem GetItem(object keyValue, short mandant) =>
            Read(new QueryParameterList { new ClauseParameter("Mandant", mandant), new ClauseParameter(key, keyValue) }).FirstOrDefault();
        /// <summary>A new item that Save inserts into the set's table.</summary>
        public TItem CreateItem() { var item = new TItem(); if (item is EntityItem e) { e.Connection = connection; e.Table = table; } return item; }
    }

    /// <summary>An item that can be inserted as a row (its properties that hold a value).</summary>
    public class EntityItem
    {
        internal GenericConnection Connection;
        internal string Table;
        public void Save()
        {
            var values = GetType().GetProperties().Where(p => p.DeclaringType != typeof(EntityItem) && p.CanWrite)
                .Select(p => (p.Name, Value: p.GetValue(this))).Where(v => v.Value != null).ToList();
            var cmd = Connection.CreateSqlStringCommand($"INSERT INTO {Table} ({string.Join(", ", values.Select(v => "[" + v.Name + "]"))}) VALUES ({string.Join(", ", values.Select((v, i) => "@p" + i))})");
            for (int i = 0; i < values.Count; i++) cmd.AppendInParameter("p" + i, values[i].Value.GetType(), values[i].Value);
            cmd.ExecuteNonQuery();
        }
    }
}

namespace Sagede.OfficeLine.Data.Entities.Devices.Main
{
    using Sagede.OfficeLine.Data.Entities.Main;

    public class MainEntities
    {
        internal MainEntities(GenericConnection conn)
        {
            USysClassFields = new USysClassFieldsEntitySet(conn);
            Mitarbeiter = new EntitySet<MitarbeiterItem>(conn, "KHKMitarbeiter", "Nummer");
            Kontokorrent = new EntitySet<KontokorrentItem>(conn, "KHKKontokorrent", "Kto");
            VKBelege = new EntitySet<VKBelegeItem>(conn, "KHKVKBelege", "BelID");
            EKBelege = new EntitySet<EKBelegeItem>(conn, "KHKEKBelege", "BelID");
            DruckprozesseDruckbelege2 = new DruckprozesseDruckbelege2EntitySet(conn);
            DruckbelegeKennzeichen = new EntitySet<DruckbelegeKennzeichenItem>(conn, "KHKDruckbelegeKennzeichen", "BelID");
        }
        public EntitySet<VKBelegeItem> VKBelege { get; }
        public EntitySet<EKBelegeItem> EKBelege { get; }
        public DruckprozesseDruckbelege2EntitySet DruckprozesseDruckbelege2 { get; }
        public EntitySet<DruckbelegeKennzeichenItem> DruckbelegeKennzeichen { get; }
        public USysClassFieldsEntitySet USysClassFields { get; }
        public EntitySet<MitarbeiterItem> Mitarbeiter { get; }
        public EntitySet<KontokorrentItem> Kontokorrent { get; }
    }
}
