using System;
using System.Collections.Generic;

using Quarovan.Probabilistic.Distributions;
using Quarovan.Standard.Attributes;
using Quarovan.Standard.EventPublisher;
using Quarovan.Standard.Language;
using Quarovan.Standard.Units;
using Quarovan.Standard.Validation;

namespace Quarovan.Probabilistic
{
    /// <summary>
    /// This class gives you access to all types of distributions used throughout the entire
    /// Probabilistic library.
    /// </summary>
    /// <remarks>
    /// The <see cref="DistributionLibrary"/> class is static. You can get the same library from
    /// everywhere in the code. You can extend the library with custom distributions.
    /// </remarks>
    public static class DistributionLibrary
    {
        /// <summary>
        /// Filled only through LoadDistribtion; GetDistribution below returns a loaded
        /// distribution before building a built-in instance.
        /// </summary>
        private static readonly Dictionary<DistributionType, Distribution> distributions = new Dictionary<DistributionType, Distribution>();

        /// <summary>
        /// Lazy cache of symbols per enum value, filled on first request by reflection.
        /// </summary>
        private static readonly Dictionary<DistributionType, string> symbols = new Dictionary<DistributionType, string>();

        /// <summary>
        /// Sets a <paramref name="distribution"/> of a certain <paramref name="distributionType"/> into the library.
        /// </summary>
        /// <param name="distributionType">Type of the <paramref name="distribution"/>.</param>
        /// <param name="distribution">The distribution to set into the library.</param>
        public static void LoadDistribtion(DistributionType distributionType, Distribution distribution)
        {
            // Loading the same type again overwrites the earlier distribution.
            distributions[distributionType] = distribution;
        }

        /// <summary>
        /// Gets a new distribution of a certain <paramref name="distributionType"/>.
        /// </summary>
        /// <param name="distributionType">Type of the distribution.</param>
        /// <returns>Distribution that corresponds to the <paramref name="distributionType"/> given.</returns>
        public static Distribution GetDistribution(DistributionType distributionType)
        {
            // A loaded distribution takes precedence over the built-in one.
            if (distributions.TryGetValue(distributionType, out var loadedDistribution))
            {
                return loadedDistribution;
            }

            // Otherwise a new instance on each call, so callers can change parameters without
            // affecting others.
            switch (distributionType)
            {
                case DistributionType.Deterministic:
                    return new DeterministicDistribution();
                case DistributionType.Uniform:
                    return new UniformDistribution();
                case DistributionType.Triangular:
                    return new TriangularDistribution();
                case DistributionType.Normal:
                    return new NormalDistribution();
                case DistributionType.LogNormal:
                    return new LogNormalDistribution();
                case DistributionType.TruncatedNormal:
                    return new TruncatedNormalDistribution();
                case DistributionType.Exponential:
                    return new ExponentialDistribution();
                case DistributionType.Rayleigh:
                    return new RayleighDistribution();
                case DistributionType.Pareto:
                    return new ParetoDistribution();
                case DistributionType.Beta:
                    return new BetaDistribution();
                case DistributionType.Gamma:
                    return new GammaDistribution();
                case DistributionType.Frechet:
                    return new FrechetDistribution();
                case DistributionType.Gumbel:
                    return new GumbelDistribution();
                case DistributionType.Weibull:
                    return new WeibullDistribution();
                case DistributionType.StudentT:
                    return new StudentTDistribution();
                case DistributionType.Table:
                    return new TableDistribution();
                default:
                    // Unlisted enum values fall back to the base distribution class.
                    return new Distribution();
            }
        }

        /// <summary>
        /// Gets the <see cref="SymbolAttribute"/> that corresponds to the given <paramref name="distributionType"/>.
        /// </summary>
        /// <param name="distributionType">Distribution type to get the symbol from.</param>
        /// <returns>Symbol of type <see cref="String"/>.</returns>
        public static string GetSymbol(DistributionType distributionType)
        {
            if (!symbols.ContainsKey(distributionType))
            {
                // Reflection on the enum field reads the SymbolAttribute from its declaration.
                var enumItem = typeof(DistributionType).GetField(distributionType.ToString());
                if (Attribute.IsDefined(enumItem, typeof(SymbolAttribute)))
                {
                    symbols[distributionType] = ((SymbolAttribute)Attribute.GetCustomAttribute(enumItem, typeof(SymbolAttribute))).Symbol;
                }
                else
                {
                    // Types without a symbol are cached as empty so the reflection is not
                    // repeated.
                    symbols[distributionType] = string.Empty;
                }
            }

            return symbols[distributionType];
        }

        /// <summary>
        /// Gets the <see cref="DistributionType"/> that relates to the supplied <paramref name="symbol"/>.
        /// </summary>
        /// <param name="symbol">Symbol of distribution type.</param>
        /// <returns>Corresponding <see cref="DistributionType"/> as enumerated value.</returns>
        public static DistributionType GetDistributionTypeFromSymbol(string symbol)
        {
            foreach (DistributionType distributionType in Enum.GetValues(typeof(DistributionType)))
            {
                // First match in enum order wins, so types sharing a symbol resolve to the
                // earliest one.
                if (GetSymbol(distributionType) == symbol)
                {
                    return distributionType;
                }
            }

            // No match falls back to Deterministic rather than failing.
            return DistributionType.Deterministic;
        }
    }
}
