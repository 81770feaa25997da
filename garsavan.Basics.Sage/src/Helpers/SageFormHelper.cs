/*
 * Finds or creates a Windows Forms window of a given type so that each form type appears at most
 * once among the open forms. Every GetForm overload first scans Application.OpenForms for a form
 * of exactly that type, selects it and optionally shows or restores it through the ShowOrRestore
 * extension. If none is found, reflection picks a public constructor with a fixed signature and
 * invokes it. The overloads differ only in which constructor arguments (none, a Mandant, a Mandant
 * plus an object, or a Mandant plus a ParameterBag) are passed to a new instance.
 */
using Sagede.OfficeLine.Engine;
using Sagede.OfficeLine.Shared;
using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using garsavan.Basics.Sage.Extensions;

namespace garsavan.Basics.Sage.Helpers
{
    public static class SageFormHelper
    {
        /// <summary>
        /// Uses the public parameterless constructor; First throws InvalidOperationException when
        /// the type has none, so the type must declare one.
        /// </summary>
        public static Form GetForm(Type type, bool showOrRestore = true, bool showModal = false)
        {
            // see whether it already exists,
            // and if so return it
            foreach (var openForm in Application.OpenForms)
            {
                // The comparison is exact type equality, so an open form of a derived or base
                // class is not treated as a match and a new instance is created.
                if (openForm.GetType() == type)
                {
                    (openForm as Form)?.Select();

                    // An already open form is returned even when showOrRestore is false; in that
                    // case it is only selected, not shown or restored.
                    if (showOrRestore && openForm is Form form) form.ShowOrRestore(showModal);

                    return openForm as Form;
                }
            }

            // otherwise create and return it
            var constructor = type.GetConstructors().First(x => x.GetParameters().Length == 0);

            // The "as Form" cast yields null if the type is not a Form, and the null check below
            // then skips showing it and null is returned.
            var o = constructor.Invoke(new object[] { }) as Form;
            if (showOrRestore && o != null) o.ShowOrRestore(showModal);

            return o;
        }

        /// <summary>
        /// Same lookup as the parameterless overload, but a new instance is built through a
        /// constructor taking exactly one Mandant parameter.
        /// </summary>
        public static Form GetForm(Type type, Mandant mandant, bool showOrRestore = true, bool showModal = false)
        {
            // see whether it already exists,
            // and if so return it
            foreach (var openForm in Application.OpenForms)
            {
                if (openForm.GetType() == type)
                {
                    (openForm as Form)?.Select();

                    if (showOrRestore && openForm is Form form) form.ShowOrRestore(showModal);

                    return openForm as Form;
                }
            }

            // otherwise create and return it
            var constructor = type.GetConstructors().First(x =>
                    x.GetParameters().Length == 1 &&
                    x.GetParameters().First().ParameterType == typeof(Mandant));

            var o = constructor.Invoke(new object[] { mandant }) as Form;
            if (showOrRestore && o != null) o.ShowOrRestore(showModal);

            return o;
        }

        /// <summary>
        /// New instances need a constructor whose parameters are (Mandant, object); accApp is
        /// passed through unchanged as the second argument.
        /// </summary>
        public static Form GetForm(Type type, Mandant mandant, object accApp, bool showOrRestore = true, bool showModal = false)
        {
            // see whether it already exists,
            // and if so return it
            foreach (var openForm in Application.OpenForms)
            {
                if (openForm.GetType() == type)
                {
                    (openForm as Form)?.Select();

                    if (showOrRestore && openForm is Form form) form.ShowOrRestore(showModal);

                    return openForm as Form;
                }
            }

            // otherwise create and return it
            var constructor = type.GetConstructors().First(x =>
                    x.GetParameters().Length == 2 &&
                    x.GetParameters().First().ParameterType == typeof(Mandant) &&
                    x.GetParameters().Last().ParameterType == typeof(object));

            var o = constructor.Invoke(new object[] { mandant, accApp }) as Form;
            if (showOrRestore && o != null) o.ShowOrRestore(showModal);

            return o;
        }

        public static Form GetForm(Type type, Mandant mandant, ParameterBag bag, bool showOrRestore = true, bool showModal = false)
        {
            // see whether it already exists,
            // and if so return it
            foreach (var openForm in Application.OpenForms)
            {
                if (openForm.GetType() == type)
                {
                    (openForm as Form)?.Select();

                    if (showOrRestore && openForm is Form form) form.ShowOrRestore(showModal);

                    return openForm as Form;
                }
            }

            // FirstOrDefault rather than First, because a missing (Mandant, ParameterBag)
            // constructor is not an error here but triggers the fallback below.
            var constructor = type.GetConstructors().FirstOrDefault(x =>
                    x.GetParameters().Length == 2 &&
                    x.GetParameters().First().ParameterType == typeof(Mandant) &&
                    x.GetParameters().Last().ParameterType == typeof(ParameterBag));

            if (constructor == null)
            {
                // For the fallback, the value stored under the key "AccApp" in the bag's
                // ObjectValues becomes the second argument of a (Mandant, object) constructor; if
                // neither constructor exists, First throws.
                var accApp = bag.ObjectValues["AccApp"];

                constructor = type.GetConstructors().First(x =>
                        x.GetParameters().Length == 2 &&
                        x.GetParameters().First().ParameterType == typeof(Mandant) &&
                        x.GetParameters().Last().ParameterType == typeof(object));

                // otherwise create and return it
                var o1 = constructor.Invoke(new object[] { mandant, accApp }) as Form;
                if (showOrRestore && o1 != null) o1.ShowOrRestore(showModal);

                return o1;
            }

            // otherwise create and return it
            var o = constructor.Invoke(new object[] { mandant, bag }) as Form;
            if (showOrRestore && o != null) o.ShowOrRestore(showModal);

            return o;
        }
    }
}
