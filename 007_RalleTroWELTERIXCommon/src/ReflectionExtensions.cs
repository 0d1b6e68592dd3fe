namespace RalleTro.WELTERIX.Common
{
    using System;
    using System.Linq.Expressions;
    using System.Reflection;

    /// <summary>
    /// C# 3.0 Extensions methods
    /// </summary>
    public static class ReflectionExtensions
    {
        /// <summary>
        /// Extension method to get property name from property accessor
        /// </summary>
        /// <param name="propertyAccessor">Lambda expreasion with property accessor e.g. e => e.Firstname</param>
        public static string GetPropertyName<T, V>(this Expression<Func<T, V>> propertyAccessor)
        {
            return GetPropertyInfo(propertyAccessor).Name;
        }

        /// <summary>
        /// Extension method to get property info from property accessor
        /// </summary>
        /// <param name="propertyAccessor">Lambda expreasion with property accessor e.g. e => e.Firstname</param>
        public static PropertyInfo GetPropertyInfo<T, V>(this Expression<Func<T, V>> propertyAccessor)
        {
            var memberExpression = propertyAccessor.Body as MemberExpression;
            if (memberExpression != null)
            {
                var propertyInfo = memberExpression.Member as PropertyInfo;
                if (propertyInfo != null)
                {
                    return propertyInfo;
                }
            }

            throw new InvalidOperationException();
        }
    }
}
