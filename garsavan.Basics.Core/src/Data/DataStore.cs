/*
 * Defines the contract a concrete data store implements. It keeps the connector object, Benutzer
 * and MandantId given at construction, and offers form-setting storage plus SQL execution. SQL
 * calls take a CommandParameterCollection of named, typed values, which callers build with the Add
 * overloads and pass along with the command text.
 */
using System;
using System.Data;

namespace garsavan.Basics.Core.Data
{
	public abstract class DataStore
	{
		public object DbConnector { get; }
		public string Benutzer { get; }
		public short MandantId { get; }

		protected DataStore(object dbConnector, string benutzer, short mandantId)
		{
			DbConnector = dbConnector;
			Benutzer = benutzer;
			MandantId = mandantId;
		}

		public abstract void StoreFormSettings(string form, string key, string value);
		public abstract string LoadFormSettings(string form, string key);

		public abstract int ExecuteNonQuery(string sqlcommand, CommandParameterCollection commandParameters);

		public abstract GarsavanDataReader ExecuteReader(string sqlcommand, CommandParameterCollection commandParameters);
	}

	public class CommandParameter
	{
		public string Name { get; set; }
		public DbType Type { get; set; }
		public int Size { get; set; }
		public object Value { get; set; }

		public CommandParameter()
		{
		}

		public CommandParameter(
			string name,
			DbType type,
			int size,
			object value)
		{
			Name = name;
			Type = type;
			Size = size;
			Value = value;
		}
	}

	public class CommandParameterCollection : System.Collections.Generic.List<CommandParameter>
	{
		/// <summary>
		/// Shorthand for parameters given without a size: Size is stored as 0, and the
		/// four-argument overload below is the only one that sets it.
		/// </summary>
		public void Add(
			string name,
			DbType type,
			object value)
		{
			Add(new CommandParameter(name, type, 0, value));
		}

		public void Add(
			string name,
			DbType type,
			int size,
			object value)
		{
			Add(new CommandParameter(name, type, size, value));
		}
	}
}
