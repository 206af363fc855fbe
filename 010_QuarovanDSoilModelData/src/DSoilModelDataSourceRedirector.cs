/*
 * Turns one changed property on a model object into every (source, property) pair that should also
 * count as changed. For a Soil, a Stochast-typed property expands to each visible distribution
 * property of that stochast, provided the data source manager knows it. Any other Soil property
 * expands to the ActualValue of each of its stochasts whose associated property name matches. For
 * a Stochast, the names Variation, DeviationVariation and DeviationTypeString redirect to
 * Deviation or DeviationType. The original pair is always yielded last, whatever the source type.
 */
using System.Collections.Generic;
using Quarovan.Geotechnics.Soils;
using Quarovan.Probabilistic;
using Quarovan.Standard;
using Quarovan.Standard.Reflection;

namespace Quarovan.DSoilModel.Data
{
    /// <summary>
    /// Provides a redirection of stochasts with property changes to their respective UI stochasts
    /// </summary>
    public class DSoilModelDataSourceRedirector : IDataSourceRedirector
    {
        /// <summary>
        /// Built once when the type loads; this order fixes the order in which a soil stochast's
        /// properties are yielded, and each name comes from a lambda so a renamed Stochast member
        /// breaks the build instead of failing at run time.
        /// </summary>
        private static BindPropertyInfo[] stochastProperties = new[]
        {
            PropertyInfoSupport.GetPropertyInfo(typeof(Stochast), StaticReflection.GetMemberName<Stochast>(p => p.DistributionType)),
            PropertyInfoSupport.GetPropertyInfo(typeof(Stochast), StaticReflection.GetMemberName<Stochast>(p => p.Mean)),
            PropertyInfoSupport.GetPropertyInfo(typeof(Stochast), StaticReflection.GetMemberName<Stochast>(p => p.Deviation)),
            PropertyInfoSupport.GetPropertyInfo(typeof(Stochast), StaticReflection.GetMemberName<Stochast>(p => p.Variation)),
            PropertyInfoSupport.GetPropertyInfo(typeof(Stochast), StaticReflection.GetMemberName<Stochast>(p => p.DeviationType)),
            PropertyInfoSupport.GetPropertyInfo(typeof(Stochast), StaticReflection.GetMemberName<Stochast>(p => p.Shift)),
            PropertyInfoSupport.GetPropertyInfo(typeof(Stochast), StaticReflection.GetMemberName<Stochast>(p => p.Minimum)),
            PropertyInfoSupport.GetPropertyInfo(typeof(Stochast), StaticReflection.GetMemberName<Stochast>(p => p.Maximum)),
            PropertyInfoSupport.GetPropertyInfo(typeof(Stochast), StaticReflection.GetMemberName<Stochast>(p => p.Shape)),
            PropertyInfoSupport.GetPropertyInfo(typeof(Stochast), StaticReflection.GetMemberName<Stochast>(p => p.ShapeB)),
            PropertyInfoSupport.GetPropertyInfo(typeof(Stochast), StaticReflection.GetMemberName<Stochast>(p => p.Scale)),
            PropertyInfoSupport.GetPropertyInfo(typeof(Stochast), StaticReflection.GetMemberName<Stochast>(p => p.Rate))
        };

        /// <summary>
        /// Gets properties of <see cref="Stochast"/> that influence the mapping of the base properties of a soil
        /// </summary>
        public static BindPropertyInfo[] StochastProperties
        {
            get
            {
                // The shared array itself is returned, so a caller that writes into it changes the
                // list for every later call.
                return stochastProperties;
            }
        }

        /// <summary>
        /// Gets the data source for a given source and property. Checks for several stochast changes that are mapped to
        /// UI-only stochasts
        /// </summary>
        /// <param name="source">The model object</param>
        /// <param name="property">The property</param>
        /// <returns>Enumeration of redirected data sources</returns>
        public IEnumerable<SourceProperty> GetRedirectedDataSources(object source, string property)
        {
            if (source is Soil)
            {
                var soilPropInfo = PropertyInfoSupport.GetPropertyInfo(typeof(Soil), property);
                // Only properties declared as Stochast go down this branch; any other Soil
                // property is checked against the associated stochasts instead.
                if (soilPropInfo.PropertyType == typeof(Stochast))
                {
                    var stochast = (Stochast)soilPropInfo.GetValue(source, null);
                    // A stochast the data source manager does not contain adds nothing here,
                    // leaving only the original pair yielded at the end.
                    if (DataSourceManager.Contains(stochast))
                    {
                        foreach (var prop in StochastProperties)
                        {
                            // Visibility is judged per stochast instance, so properties hidden in
                            // its current state produce no extra pairs.
                            if (prop.IsVisible(stochast))
                            {
                                yield return new SourceProperty { Source = stochast, Property = prop.Name };
                            }
                        }
                    }
                }
                else
                {
                    // check for associated stochasts
                    var stochasts = ((Soil)source).GetStochasts();
                    foreach (var stochast in stochasts)
                    {
                        // More than one stochast may share an associated property name, and each
                        // match yields its own pair.
                        if (stochast.AssociatedPropertyName == property)
                        {
                            yield return new SourceProperty { Source = stochast, Property = StaticReflection.GetMemberName<Stochast>(p => p.ActualValue) };
                        }
                    }
                }
            }
            else if (source is Stochast)
            {
                switch (property)
                {
                    // Both names fall through to the same redirect to Deviation.
                    case "DeviationVariation":
                    case "Variation":
                        yield return new SourceProperty { Source = source, Property = "Deviation" };
                        // This break leaves only the switch, so the final yield still runs.
                        break;
                    case "DeviationTypeString":
                        yield return new SourceProperty { Source = source, Property = "DeviationType" };
                        break;
                }
            }

            // Reached for every source, including ones that are neither Soil nor Stochast and ones
            // with no redirects.
            yield return new SourceProperty { Source = source, Property = property };
        }
    }
}
