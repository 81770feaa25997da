/*
 * Holds a named, typed parameter for a database command, and a list with shorthand Add overloads
 * that build and append those parameters in call order so a command can be filled from them.
 */
using System.Collections.Generic;
using System.Data;

namespace garsavan.Basics.Core
{
    public class CommandParameter
    {
        public string Name { get; set; }
        public DbType Type { get; set; }
        public int Size { get; set; }
        public object Value { get; set; }

        public CommandParameter() { }
        public CommandParameter(string name, DbType type, int size, object value)
        {
            Name = name;
            Type = type;
            Size = size;
            Value = value;
        }
    }

    public class CommandParameterCollection : List<CommandParameter>
    {
        /// <summary>
        /// This overload sets Size to 0 and leaves the parameter's size to the provider.
        /// </summary>
        public void Add(string name, DbType type, object value)
        {
            Add(new CommandParameter(name, type, 0, value));
        }

        public void Add(string name, DbType type, int size, object value)
        {
            Add(new CommandParameter(name, type, size, value));
        }
    }
}
