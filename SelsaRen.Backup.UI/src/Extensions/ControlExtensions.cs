using SelsaRen.Common.Logging;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Windows.Forms;

namespace SelsaRen.Backup.UI.Extensions
{
    /// <summary>
    /// The expression arguments are used only to take a member name, so bindings keep compile-time
    /// checked names instead of string literals.
    /// </summary>
    internal static class ControlExtensions
    {
        /// <summary>
        /// Pushes edits to the source on every property change, not only on validation.
        /// </summary>
        private const DataSourceUpdateMode DEFAULT_UPDATE_MODE = DataSourceUpdateMode.OnPropertyChanged;

        /// <summary>
        /// Removes the boxing conversion that wraps a value-type member access.
        /// </summary>
        private static Expression StripConvert(Expression body)
        {
            return body is UnaryExpression unary
                && (unary.NodeType == ExpressionType.Convert || unary.NodeType == ExpressionType.ConvertChecked)
                ? unary.Operand
                : body;
        }

        /// <summary>
        /// Adds data binding to control
        /// </summary>
        /// <typeparam name="TControl">Type of control where binding will be added</typeparam>
        /// <typeparam name="TSource">Class type which is used as source of data binding</typeparam>
        /// <typeparam name="TValue">Type of property to use</typeparam>
        /// <param name="control">Object control</param>
        /// <param name="targetPropertyExpression">Target property expression to use</param>
        /// <param name="source">Source object of data binding</param>
        /// <param name="sourcePropertyExpression">Source property expression to use</param>
        /// <param name="formattingEnabled">Indicate whether or not explicit formatting logic is used on bound value</param>
        /// <param name="updateMode">Determines when the control property is updated with changes from the bound data source</param>
        /// <returns></returns>
        public static Binding AddBinding<TControl, TSource, TValue>(this TControl control,
            Expression<Func<TControl, object>> targetPropertyExpression,
            TSource source,
            Expression<Func<TSource, TValue>> sourcePropertyExpression,
            bool formattingEnabled = true,
            DataSourceUpdateMode updateMode = DEFAULT_UPDATE_MODE)
            where TControl : Control
        {
            // The body must be a member access. A value-type property such as c => c.Enabled
            // is boxed to object, so the Convert node is stripped first.
            if (!(StripConvert(targetPropertyExpression.Body) is MemberExpression targetProperty))
            {
                Logger.Error("Target property expression is invalid");
                throw new ArgumentException("Target property expression is invalid");
            }

            // For a nested path such as s => s.A.B, only "B" is taken, and it is resolved against
            // source itself, not against A.
            if (!(StripConvert(sourcePropertyExpression.Body) is MemberExpression sourceProperty))
            {
                Logger.Error("Source property expression is invalid");
                throw new ArgumentException("Source property expression is invalid");
            }

            // WinForms throws if this control property already has a binding, so callers replacing
            // a binding must go through SetBinding.
            return control.DataBindings.Add(targetProperty.Member.Name, source, sourceProperty.Member.Name, formattingEnabled, updateMode);
        }

        /// <summary>
        /// Removes data binding from control
        /// </summary>
        /// <typeparam name="TControl">Type of control where binding will be removed</typeparam>
        /// <param name="control">Object control</param>
        /// <param name="targetPropertyExpression">Target property expression to use</param>
        public static void RemoveBinding<TControl>(this TControl control, Expression<Func<TControl, object>> targetPropertyExpression)
            where TControl : Control
        {
            // Same bare-member rule as in AddBinding, but this path throws without logging.
            if (!(StripConvert(targetPropertyExpression.Body) is MemberExpression targetProperty))
                throw new ArgumentException("Target property expression is invalid");

            // Matches by control property name only. Only the first match is removed, which is
            // enough because Add never allows two bindings to one property.
            var binding =
                control.DataBindings.Cast<Binding>()
                    .FirstOrDefault(b => b.PropertyName == targetProperty.Member.Name);

            // A property with no binding is not an error, so SetBinding can call this
            // unconditionally.
            if (binding != null)
                control.DataBindings.Remove(binding);
        }

        /// <summary>
        /// Set control data binding
        /// </summary>
        /// <typeparam name="TControl">Type of control where binding will be set</typeparam>
        /// <typeparam name="TSource">Class type which is used as source of data binding</typeparam>
        /// <typeparam name="TValue">Type of property to use</typeparam>
        /// <param name="control">Object control</param>
        /// <param name="targetPropertyExpression">Target property expression to use</param>
        /// <param name="source">Source object of data binding</param>
        /// <param name="sourcePropertyExpression">Source property expression to use</param>
        /// <param name="formattingEnabled">Indicate whether or not explicit formatting logic is used on bound value</param>
        /// <param name="updateMode">Determines when the control property is updated with changes from the bound data source</param>
        /// <returns>Binding object</returns>
        public static Binding SetBinding<TControl, TSource, TValue>(this TControl control,
            Expression<Func<TControl, object>> targetPropertyExpression,
            TSource source,
            Expression<Func<TSource, TValue>> sourcePropertyExpression,
            bool formattingEnabled = true,
            DataSourceUpdateMode updateMode = DEFAULT_UPDATE_MODE)
            where TControl : Control
        {
            // Removal must come first. Otherwise Add throws when the property was bound before.
            control.RemoveBinding(targetPropertyExpression);
            return control.AddBinding(targetPropertyExpression, source, sourcePropertyExpression, formattingEnabled, updateMode);
        }

        /// <summary>
        /// Set ComboBox items
        /// </summary>
        /// <typeparam name="TItem">Item type</typeparam>
        /// <typeparam name="TKey">Key type</typeparam>
        /// <param name="comboBox">Object with combo box control type</param>
        /// <param name="items">List of items</param>
        /// <param name="valuePropertyExpression">Expression used for getting key property</param>
        /// <param name="displayPropertyExpression">Expression used for getting display property</param>
        public static void SetItems<TItem, TKey>(this RepositoryItemLookUpEdit comboBox, IEnumerable<TItem> items,
            Expression<Func<TItem, TKey>> valuePropertyExpression, Expression<Func<TItem, object>> displayPropertyExpression)
        {
            // The key selector must also be a bare member. A value-type display property is wrapped
            // in a conversion to object, which is stripped.
            if (!(valuePropertyExpression.Body is MemberExpression valueProperty))
            {
                Logger.Error("Key property expression is invalid");
                throw new ArgumentException("Key property expression is invalid");
            }

            if (!(StripConvert(displayPropertyExpression.Body) is MemberExpression displayProperty))
            {
                Logger.Error("Value property expression is invalid");
                throw new ArgumentException("Value property expression is invalid");
            }

            // The data source is set before the member names so the names refer to properties of
            // the item type.
            comboBox.DataSource = items;
            comboBox.ValueMember = valueProperty.Member.Name;
            comboBox.DisplayMember = displayProperty.Member.Name;
            // Clearing first leaves the display property as the only drop-down column. Repeated
            // calls do not stack columns.
            comboBox.Columns.Clear();
            comboBox.Columns.Add(new LookUpColumnInfo(displayProperty.Member.Name));
            comboBox.ShowHeader = false;
            comboBox.ShowFooter = false;
            comboBox.ShowLines = false;
            // The text box is hidden so users can only pick from the list, not type free values.
            comboBox.TextEditStyle = TextEditStyles.HideTextEditor;
        }

        /// <summary>
        /// Set ComboBox items
        /// </summary>
        /// <typeparam name="T">Item type</typeparam>
        /// <param name="comboBox">Object with combo box control type</param>
        /// <param name="items">Items</param>
        public static void SetItems<T>(this ComboBoxEdit comboBox, IEnumerable<T> items)
        {
            // Replaces rather than appends. The items sequence is enumerated once, by ToArray.
            comboBox.Properties.Items.Clear();
            comboBox.Properties.Items.AddRange(items.ToArray());
        }

        /// <summary>
        /// Set ComboBox items and also sets items EditValue binding to defined source property
        /// </summary>
        /// <typeparam name="TSource">Class type which is used as source of data binding</typeparam>
        /// <typeparam name="TValue">Type of property to use</typeparam>
        /// <param name="comboBox">Object with combo box control type</param>
        /// <param name="items">Items</param>
        /// <param name="source">Source object of data binding</param>
        /// <param name="sourcePropertyExpression">Source property expression to use</param>
        /// <param name="formattingEnabled">Indicate whether or not explicit formatting logic is used on bound value</param>
        /// <param name="updateMode">Determines when the control property is updated with changes from the bound data source</param>
        public static void SetItemsBinding<TSource, TValue>(this ComboBoxEdit comboBox, IEnumerable<TValue> items, TSource source,
            Expression<Func<TSource, object>> sourcePropertyExpression, bool formattingEnabled = true, DataSourceUpdateMode updateMode = DEFAULT_UPDATE_MODE)
        {
            // Items are loaded before binding so the bound EditValue has its matching entry in the
            // list.
            comboBox.SetItems(items);
            // The source expression is typed to object, so a value-type source property arrives
            // boxed and AddBinding strips the conversion.
            comboBox.SetBinding(c => c.EditValue, source, sourcePropertyExpression, formattingEnabled, updateMode);
        }
    }
}
