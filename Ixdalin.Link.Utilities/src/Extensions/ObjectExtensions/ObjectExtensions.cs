namespace Ixdalin.Link.Utilities.Extensions.ObjectExtensions
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Dynamic;
    using System.Linq;
    using System.Reflection;
    using System.Text;

    using Ixdalin.Link.Utilities.Extensions.Runtime;

    /// <summary>
    /// Object Extensions
    /// </summary>
    public static class ObjectExtensions
    {
        /// <summary>
        /// Converts To Type
        /// </summary>
        /// <typeparam name="T">Returning Type</typeparam>
        /// <param name="o">Source Object</param>
        /// <returns>Typed Return</returns>
        public static T ConvertTo<T>(this object o)
        {
            // Any failed conversion, including a null source or a type with no converter, yields
            // default(T) instead of throwing.
            return CommonUtils.IgnoringExceptions(() => (T)TypeDescriptor.GetConverter(typeof(T)).ConvertFrom(o), default(T));
        }

        /// <summary>
        /// Try Converts To T
        /// </summary>
        /// <typeparam name="T">Target Value Type</typeparam>
        /// <param name="o">Source Object</param>
        /// <param name="tout"><see cref="T"/></param>
        /// <returns>Success Indication</returns>
        public static bool TryConvertTo<T>(this object o, out T tout)
        {
            // Null is reported as a failure, not as a successful default.
            if (o == null)
            {
                tout = default(T);
                return false;
            }

            try
            {
                TypeConverter t = TypeDescriptor.GetConverter(typeof(T));
                // The converter works from the runtime value, so a string "42" converts to int but
                // a boxed long may throw and land in the catch.
                tout = (T)t.ConvertFrom(o);
            }
            catch
            {
                tout = default(T);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Convert To Nullable
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="o">Source Object</param>
        /// <returns>Convert</returns>
        public static T? ToNullable<T>(this object o)
            where T : struct
        {
            // Null gives null, but a failed conversion gives default(T), such as 0, not null.
            return o == null ? (T?)null : o.ConvertTo<T>();
        }

        /// <summary>
        /// Dynamic Object
        /// </summary>
        /// <param name="value">Source Object</param>
        /// <returns>Dynamic Type Conversion</returns>
        public static dynamic ToDynamic(this object value)
        {
            // The expando is filled through its dictionary view so property names can be added at
            // run time; a null value throws here.
            IDictionary<string, object> expando = new ExpandoObject();

            foreach (PropertyDescriptor property in TypeDescriptor.GetProperties(value.GetType()))
            {
                // A type with two descriptors of the same name makes Add throw.
                expando.Add(property.Name, property.GetValue(value));
            }

            return (ExpandoObject)expando;
        }

        /// <summary>
        /// Formats Object into Property List
        /// </summary>
        /// <param name="obj">Source Object</param>
        /// <returns>Property List Stringified</returns>
        public static string PropertyList(this object obj)
        {
            PropertyInfo[] properties = obj.GetType().GetProperties();
            StringBuilder builder = new StringBuilder();
            foreach (PropertyInfo property in properties)
            {
                // A null property value prints as "Name: " with nothing after it; indexed
                // properties throw here.
                builder.AppendLine(property.Name + ": " + property.GetValue(obj, null)?.ToString());
            }

            return builder.ToString();
        }

        /// <summary>
        /// Returns ToString() or the default string if the input is null
        /// </summary>
        /// <param name="o"></param>
        /// <param name="defaultString">The result if source Object is null</param>
        /// <returns></returns>
        public static string ToStringOrNull(this object o, string defaultString = null)
        {
            string result = defaultString;
            if (o != null)
            {
                result = o.ToString();
            }
            return result;
        }

        /// <summary>
        /// Converts an object dtos property names and values (considers public instance properties only) to a dictionary where the property name is the key.
        /// </summary>
        /// <param name="source">The source.</param>
        /// <param name="dynamicTemplateDataPrefix">The dynamic template data prefix.</param>
        /// <param name="dynamicTemplateDataSuffix">The dynamic template data suffix.</param>
        /// <returns>See summary.</returns>
        public static Dictionary<string, object> AsSendGridDynamicTemplateData(this object source, string dynamicTemplateDataPrefix = "{{", string dynamicTemplateDataSuffix = "}}")
        {
            BindingFlags bindingFlags = BindingFlags.Public | BindingFlags.Instance;

            // The prefix and suffix parameters are never applied, so keys are bare property names
            // such as "FirstName".
            return source.GetType().GetProperties(bindingFlags).ToDictionary(property => property.Name ?? "", property => property.GetValue(source, null));
        }
    }
}
