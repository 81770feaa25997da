/*
 * Marks a property with either a .NET property name or a SQL field name. The one-argument
 * constructor fills only DotNetProperty, and the two-argument one fills only SqlProperty, so the
 * other stays null unless set through its public setter.
 */
using System;

namespace garsavan.Basics.Sage.Helpers.SageValidation
{
    [AttributeUsage(AttributeTargets.Property)]
    public class GarsavanValidatorAttribute : Attribute
    {
        private bool _isSqlPropertyName;

        public GarsavanValidatorAttribute(string dotnetProperty)
        {
            DotNetProperty = dotnetProperty;
        }

        public GarsavanValidatorAttribute(string sqlProperty, bool isSqlPropertyName)
        {
            _isSqlPropertyName = isSqlPropertyName;
            SqlProperty = sqlProperty;
        }

        /// <summary>
        /// Der Name des .net Properties.
        /// </summary>
        public string DotNetProperty { get; set; }

        /// <summary>
        /// Der Name des SQL-Feldes.
        /// </summary>
        public string SqlProperty { get; set; }
    }
}
