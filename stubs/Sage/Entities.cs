// Stands in for Sage 100 (Office Line), Sagede.OfficeLine.Data.Entities: user-defined fields (in the
// engine's namespace) and the
// entity sets of the client database that the code reads (rows of a table mapped by column name
// onto an item's properties).
using System;
using System.Collections.Generic;
using System.Linq;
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

namespace Sagede.OfficeLine.Data.Entities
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
        public TItem CreateItem() => new TItem();
    }

    public class USysClassFieldsItem
    {
        public string Class { get; set; }
        public string Field { get; set; }
        public string DefaultValue { get; set; }
    }

    public class USysClassFieldsSet : List<USysClassFieldsItem> { }

    public class USysClassFieldsEntitySet : EntitySet<USysClassFieldsItem>
    {
        internal USysClassFieldsEntitySet(GenericConnection conn) : base(conn, "USysClassFields", "Field") { }
        public new USysClassFieldsSet GetList(QueryParameterList where) { var set = new USysClassFieldsSet(); set.AddRange(Read(where)); return set; }
    }

    public class MainEntities
    {
        internal MainEntities(GenericConnection conn)
        {
            USysClassFields = new USysClassFieldsEntitySet(conn);
            Mitarbeiter = new EntitySet<MitarbeiterItem>(conn, "KHKMitarbeiter", "Nummer");
            Kontokorrent = new EntitySet<KontokorrentItem>(conn, "KHKKontokorrent", "Kto");
        }
        public USysClassFieldsEntitySet USysClassFields { get; }
        public EntitySet<MitarbeiterItem> Mitarbeiter { get; }
        public EntitySet<KontokorrentItem> Kontokorrent { get; }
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
        public short Nettobedingung { get; set; }
        public short NettobedingungValue => Nettobedingung;
        public short Skontobedingung1 { get; set; }
        public short Skontobedingung2 { get; set; }
        public decimal Skontoprozent1 { get; set; }
        public decimal Skontoprozent2 { get; set; }
        public decimal Skontoprozent1Value => Skontoprozent1;
        public decimal Skontoprozent2Value => Skontoprozent2;
    }
}
