/*
 * Process-wide switch and hook that turns measured values into transformed ones and back. Each of
 * the four methods returns its input unchanged unless UseTransformer is true and a transformer has
 * been assigned; otherwise it forwards to that transformer. The expression overloads first reduce
 * the lambda to a member name through StaticReflection. Both settings are static, so a change
 * affects every caller at once.
 */
using System;
using System.Linq.Expressions;
using Quarovan.Standard.Reflection;

namespace Quarovan.Standard
{
    internal static class TransformerManager
    {
        /// <summary>
        /// Defaults to true, but no value is transformed until Transformer is also set.
        /// </summary>
        private static bool useTransformer = true;

        private static ITransformer transformer = null;
        public static ITransformer Transformer
        {
            get
            {
                return transformer;
            }
            set
            {
                transformer = value;
            }
        }

        public static bool UseTransformer
        {
            get
            {
                return useTransformer;
            }
            set
            {
                useTransformer = value;
            }
        }

        /// <summary>
        /// With no transformer or with the switch off, a measured 5.0 comes back as 5.0; otherwise
        /// the lambda, for example x =&gt; x.Length, is reduced to a member name before forwarding.
        /// </summary>
        public static double GetTransformedValue<T>(object owner, Expression<Func<T, object>> expression, double measuredValue)
        {
            if (!useTransformer || transformer == null)
            {
                return measuredValue;
            }

            return transformer.GetTransformedValue(owner, StaticReflection.GetMemberName(expression), measuredValue);
        }

        public static double GetTransformedValue(object owner, string property, double measuredValue)
        {
            if (!useTransformer || transformer == null)
            {
                return measuredValue;
            }

            return transformer.GetTransformedValue(owner, property, measuredValue);
        }

        public static double SetTransformedValue<T>(object owner, Expression<Func<T, object>> expression, double transformedValue)
        {
            if (useTransformer && transformer != null)
            {
                return transformer.SetTransformedValue(owner, StaticReflection.GetMemberName(expression), transformedValue);
            }

            return transformedValue;
        }

        public static double SetTransformedValue(object owner, string property, double transformedValue)
        {
            if (useTransformer && transformer != null)
            {
                return transformer.SetTransformedValue(owner, property, transformedValue);
            }
            return transformedValue;
        }
    }
}
