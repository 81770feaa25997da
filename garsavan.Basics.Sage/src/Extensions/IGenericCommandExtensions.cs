using Sagede.OfficeLine.Data;
using Sagede.OfficeLine.Engine;
using System;

namespace garsavan.Basics.Sage.Extensions
{
    public static class IGenericCommandExtensions
    {
        /// <summary>
        /// Fügt automatisch den "Mandant"-Parameter zum Command hinzu.
        /// Das ist notwendig für alle Daten vom Typ "Stammdaten", "ReferenzStammdaten" und "Wechseldaten".
        /// Alle Daten im davon ausgehend referenzierten "P"-Tablbellen-Baum/Wald sind davon betroffen.
        /// </summary>
        /// <param name="command"></param>
        /// <param name="value"></param>
        public static void AppendMandantParameter(this IGenericCommand command, object value)
        {
            command.AppendInParameter("Mandant", typeof(short), value);
        }

        /// <summary>
        /// <inheritdoc cref="AppendMandantParameter(IGenericCommand, Object)" />
        /// </summary>
        /// <param name="command"></param>
        /// <param name="mandant"></param>
        public static void AppendMandantParameter(this IGenericCommand command, Mandant mandant)
        {
            command.AppendMandantParameter(mandant.Id);
        }

        public static void AppendInParameter<T>(this IGenericCommand command, string name, T value)
            where T : struct
        {
            // The runtime type of the value becomes the parameter type, so T decides the SQL type.
            command.AppendInParameter(name, value.GetType(), value);
        }

        public static void AppendInParameter(this IGenericCommand command, string name, string value)
        {
            // Null becomes an empty string, so the parameter never carries NULL.
            if (value == null)
            {
                value = "";
            }
            command.AppendInParameter(name, typeof(string), value);
        }
    }
}
