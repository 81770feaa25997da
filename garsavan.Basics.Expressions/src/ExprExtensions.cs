using System;
using System.Collections.Generic;
using System.Linq;

namespace garsavan.Basics.Expressions
{
    /// <summary>
    /// Funciones de extensión
    /// </summary>
    public static class ExprExtensions
    {
        /// <summary>
        /// Obtener la fecha ignorando la hora
        /// </summary>
        /// <param name="obj">Fecha</param>
        /// <returns>Fecha sin hora</returns>
        public static DateTime? TruncateTime(this DateTime? obj)
        {
            // A null date stays null; otherwise the time part is dropped, so 2020-05-14 17:30
            // becomes 2020-05-14 00:00 with the same Kind.
            return obj.HasValue ? Convert.ToDateTime(obj).Date : (DateTime?)null;
        }

        /// <summary>
        /// Busca un string dentro de otro.
        /// </summary>
        /// <param name="source">String a examinar</param>
        /// <param name="find">String a buscar</param>
        /// <returns>Si existe el find en el source</returns>
        public static bool ContainsIgnoreCase(this string source, string find)
        {
            // A null source gives -1 and so false; the comparison uses the current culture, so
            // results can differ between cultures.
            return (source?.IndexOf(find, StringComparison.CurrentCultureIgnoreCase) ?? -1) != -1;
        }

        //  Métodos de extensión
        /// <summary>
        /// Método de extensión que busca todos los métodos de extensión
        /// en un assembly para un tipo determinado.
        /// </summary>
        /// <param name="type">El tipo cuyos métodos de extensión deseeas listar</param>
        /// <param name="extensionsAssembly">
        ///     Todo el assembly que contiene los métodos de extensión,
        ///     No es un nombre, es un assembly.
        ///     Si es otro assembly puede usar typeof[extensionsclass].Assembly;
        ///     Si está en el mismo, use Assembly.GetExecutingAssembly();
        /// </param>
        /// <returns>Colección de los métodos de extensión para el tipo type</returns>
        public static IEnumerable<System.Reflection.MethodInfo> GetExtensionMethods
            (this Type type, System.Reflection.Assembly extensionsAssembly)
        {
            // Only top-level non-generic types are scanned, because the compiler only allows
            // extension methods in those classes.
            var query = from t
                        in extensionsAssembly.GetTypes()
                        where !t.IsGenericType && !t.IsNested
                        let methods = t.GetMethods(System.Reflection.BindingFlags.Static
                                                   | System.Reflection.BindingFlags.Public 
                                                   | System.Reflection.BindingFlags.NonPublic)
                        from m in methods
                        let parameters = m.GetParameters()
                        where parameters.Length > 0 
                              && parameters[0].ParameterType == type
                              && m.IsDefined(typeof(System.Runtime.CompilerServices.ExtensionAttribute)
                                  , false)
                        select m;

            // The query is materialized so each call reflects the assembly once, not once per
            // enumeration.
            return query.ToList();
        }

        /// <summary>
        /// Método de extensión que buscar método de extensión
        /// para un tipo determinado por su nombre en un 
        /// assembly extensionsAssembly.
        /// </summary>
        /// <param name="type">El tipo cuyo método de extensión buscas</param>
        /// <param name="extensionsAssembly">
        ///     Todo el assembly que contiene los métodos de extensión,
        ///     No es un nombre, es un assembly.
        ///     Si es otro assembly puede usar typeof[extensionsclass].Assembly;
        ///     Si está en el mismo, use Assembly.GetExecutingAssembly();
        /// </param>
        /// <param name="name">Nombre del método de extensión</param>
        /// <returns>Método de extensión</returns>
        public static System.Reflection.MethodInfo GetExtensionMethod
          (this Type type
          , System.Reflection.Assembly extensionsAssembly
          , String name)
        {
            // With overloads of the same name, whichever is met first is returned; null when none
            // matches.
            var result = type.GetExtensionMethods(extensionsAssembly)
                             .FirstOrDefault(m => m.Name == name);
            return result;
        }

        /// <summary>
        /// Método de extensión que buscar método de extensión
        /// para un tipo determinado por su nombre en un 
        /// assembly extensionsAssembly.
        /// </summary>
        /// <param name="type">El tipo cuyo método de extensión buscas</param>
        /// <param name="extensionsAssembly">
        ///     Todo el assembly que contiene los métodos de extensión,
        ///     No es un nombre, es un assembly.
        ///     Si es otro assembly puede usar typeof[extensionsclass].Assembly;
        ///     Si está en el mismo, use Assembly.GetExecutingAssembly();
        /// </param>
        /// <param name="name">Nombre del método de extensión</param>
        /// <param name="types">Tipos de los argumentos del método</param>
        /// <returns>Método de extensión</returns>
        public static System.Reflection.MethodInfo GetExtensionMethod
          (this Type type
           , System.Reflection.Assembly extensionsAssembly
           , String name, Type[] types)
        {

            // Candidates must take exactly one more parameter than types has, the extra one being
            // the extended instance.
            var match = type.GetExtensionMethods(extensionsAssembly)
                            .Where(x => x.Name == name 
                                        && x.GetParameters().Length == (types.Length + 1))
                            .ToList();
            // Returning null rather than throwing lets callers test for absence.
            if (!match.Any()) return null;

            // A single candidate is returned without checking its argument types against types.
            if (match.Count == 1) return match.First();

            //si hay más de un método con el mismo nombre en todo el proyecto.
            foreach (var methodInfo in match)
            {
                // Index 0 is the extended instance, so parameter i + 1 is compared with types[i].
                var parameters = methodInfo.GetParameters();
                var paramOK = true;
                // A Byte counter caps the useful length of types at 255 elements.
                for (Byte i = 0; i < types.Length; i++)
                    paramOK = paramOK && parameters[i + 1].ParameterType == types[i];
                // Types must match exactly; a base type or interface in types does not match a
                // derived parameter.
                if (paramOK) return methodInfo;
            }
            return null;
        }
    }
}
