/*
 * Wraps one property that carries a ConfigItemAttribute and gives fast access to it on
 * ConfigItemAdapter instances. Create is the entry point. It returns null for properties without
 * the attribute. Otherwise the constructor compiles a getter and a setter delegate from expression
 * trees, once per property. GetPropValue and SetPropValue then call those delegates. The remaining
 * members pass through values of the attribute and the property, and IsValid runs the property's
 * validation attributes against a candidate value.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Linq.Expressions;
using AgileObjects.ReadableExpressions;
using System.ComponentModel.DataAnnotations;
using System.Collections.Generic;

namespace Helper.Config
{
    public class CfgItemPropertyData
    {
        /// <summary>
        /// Compiled getter and setter. Each stays null when the property has no get or set
        /// accessor, and GetPropValue and SetPropValue turn that into InvalidOperationException.
        /// </summary>
        private Func<ConfigItemAdapter, object> m_getMethod;
        private Action<ConfigItemAdapter, object> m_setMethod;
        /// <summary>
        /// Null when the property has no ValidationAttribute, which IsValid treats as valid.
        /// </summary>
        private readonly IEnumerable<ValidationAttribute> m_validations;

        #region Constructors

        private CfgItemPropertyData(PropertyInfo propInfo, ConfigItemAttribute configItemAttrib)
        {
            PropertyInfo = propInfo ?? throw new ArgumentNullException(nameof(propInfo));
            ConfigItemAttribute = configItemAttrib ?? throw new ArgumentNullException(nameof(configItemAttrib));

            m_validations = propInfo.IsDefined(typeof(ValidationAttribute)) ? propInfo.GetCustomAttributes<ValidationAttribute>() : null;

            if (propInfo.CanRead)
            {
                ParameterExpression targetExpression = Expression.Parameter(typeof(ConfigItemAdapter));
                // The adapter parameter is cast to the property's declaring type so the property
                // can be read. Calling the delegate with an adapter that is not of that type
                // throws InvalidCastException.
                UnaryExpression convertExpression = Expression.Convert(targetExpression, propInfo.DeclaringType);
                MemberExpression memberExpression = Expression.Property(convertExpression, propInfo);

                Expression expression;

                // For string items whose property type does not implement IConvertible, the getter
                // returns the property's ToString() text instead of the value. A custom class
                // value comes back as its string, while an int stays a boxed int.
                if (configItemAttrib.ItemType == ConfigItem.CfgItemType.cfgString && !propInfo.PropertyType.GetInterfaces().Contains(typeof(IConvertible)))
                {
                    MethodInfo toStringMethod = typeof(object).GetMethod(nameof(ToString), BindingFlags.Instance | BindingFlags.Public);
                    expression = Expression.Call(memberExpression, toStringMethod);
                }
                else
                {
                    expression = Expression.Convert(memberExpression, typeof(object));
                }

                Expression<Func<ConfigItemAdapter, object>> lambdaExpression = Expression.Lambda<Func<ConfigItemAdapter, object>>(expression, targetExpression);

                LogInstance.Operation.Debug("CfgItemPropertyData.Get: " + lambdaExpression.ToReadableString());

                m_getMethod = lambdaExpression.Compile();
            }

            if (propInfo.CanWrite)
            {
                ParameterExpression targetExpression = Expression.Parameter(typeof(ConfigItemAdapter));
                UnaryExpression convertExpression = Expression.Convert(targetExpression, propInfo.DeclaringType);

                ParameterExpression valueExpression = Expression.Parameter(typeof(object));
                var parameters = new ParameterExpression[] { targetExpression, valueExpression };

                MemberExpression memberExpression = Expression.Property(convertExpression, propInfo);
                // The object argument is converted to the exact property type, so passing a boxed
                // int for a double property throws InvalidCastException.
                BinaryExpression assignExpression = Expression.Assign(memberExpression, Expression.Convert(valueExpression, propInfo.PropertyType));

                Expression<Action<ConfigItemAdapter, object>> lambdaExpression = Expression.Lambda<Action<ConfigItemAdapter, object>>(assignExpression, parameters);

                LogInstance.Operation.Debug("CfgItemPropertyData.Set: " + lambdaExpression.ToReadableString());

                m_setMethod = lambdaExpression.Compile();
            }
        }

        #endregion Constructors

        #region Static methods

        public static CfgItemPropertyData Create(PropertyInfo propInfo)
        {
            // Returns null rather than throwing when the property lacks ConfigItemAttribute.
            return propInfo.IsDefined(typeof(ConfigItemAttribute)) ? new CfgItemPropertyData(propInfo, propInfo.GetCustomAttribute<ConfigItemAttribute>()) : null;
        }

        #endregion Static methods

        #region Public methods

        public object GetPropValue(ConfigItemAdapter source)
        {
            if (m_getMethod == null)
                throw new InvalidOperationException();

            return m_getMethod(source);
        }

        public void SetPropValue(ConfigItemAdapter dest, object value)
        {
            if (m_setMethod == null)
                throw new InvalidOperationException();

            m_setMethod(dest, value);
        }

        /// <summary>
        /// Falls back to the property name when the attribute's Name is null or empty.
        /// </summary>
        public string ViewName => string.IsNullOrEmpty(ConfigItemAttribute.Name) ? PropertyName : ConfigItemAttribute.Name;

        public string PropertyName => PropertyInfo.Name;

        public string Description => ConfigItemAttribute.Description;

        public ConfigItem.CfgItemType ItemType => ConfigItemAttribute.ItemType;

        public ConfigItem.CfgPhysUnit PhysUnit => ConfigItemAttribute.PhysUnit;

        public ConfigItemCheck ItemCheck => null;

        public bool IsValid(object value)
        {
            // With no validations the null-conditional yields null, and '!= false' turns that into
            // true. Otherwise every attribute must accept the value.
            return m_validations?.All(item => item.IsValid(value)) != false;
        }

        public string Format => ConfigItemAttribute.Format;

        public UsageFlags Usage => ConfigItemAttribute.Usage;

        public Type PropertyType => PropertyInfo.PropertyType;

        private PropertyInfo PropertyInfo { get; }

        private ConfigItemAttribute ConfigItemAttribute { get; }

        #endregion Public methods
    }
}
