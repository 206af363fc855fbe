/*
 * Keeps one shared lookup from value type to the factory that builds an editing control for that
 * type, filled on first use with a fixed set of default factories. Callers register extra or
 * replacement factories through RegisterSubControlFactory and look one up by a property's type.
 * Both go through the lazily created single instance, so its dictionary is the only state. Keys
 * are the factories' value types after StripGenericFromType, and a reset restores exactly the
 * default set.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Quarovan.Standard.Reflection;

namespace Quarovan.Standard.Forms.DExpress
{
    public class RegisteredSubControlFactories
    {
        #region Singleton

        private static RegisteredSubControlFactories instance;

        /// <summary>
        /// Private, so the only instance comes from Instance; the constructor fills the dictionary
        /// with the defaults before any lookup can run.
        /// </summary>
        private RegisteredSubControlFactories()
        {
            DoResetDefaultFactories();
        }

        private static RegisteredSubControlFactories Instance
        {
            get
            {
                return instance ?? (instance = new RegisteredSubControlFactories());
            }
        }

        #endregion

        private readonly Dictionary<Type, IPropertySubControlFactory<Control>> subControlFactories = new Dictionary<Type, IPropertySubControlFactory<Control>>();
        /// <summary>
        /// These are shared factory objects, so every reset re-adds these same instances rather
        /// than new ones; because Add is used, two of them with the same stripped value type would
        /// make the reset throw.
        /// </summary>
        private static readonly IPropertySubControlFactory<Control>[] DefaultFactories = new IPropertySubControlFactory<Control>[]
                                                                                                             {
                                                                                                                 new SubControlFactoryForBoolean(),
                                                                                                                 new SubControlFactoryForDouble(),
                                                                                                                 new SubControlFactoryForDecimal(),
                                                                                                                 new SubControlFactoryForEnum(),
                                                                                                                 new SubControlFactoryForFileInfo(),
                                                                                                                 new SubControlFactoryForInteger(),
                                                                                                                 new SubControlFactoryForString(),
                                                                                                                 new SubControlFactoryForStochast(),
                                                                                                                 new SubControlFactoryForList()
                                                                                                             };

        public static IPropertySubControlFactory<Control> GetSubControlFactory(Type type)
        {
            // A null type throws ArgumentException rather than returning null.
            if (type == null)
            {
                throw new ArgumentException("Type cannot be null");
            }

            // Returns the first entry, in dictionary enumeration order, whose key is assignable
            // from the type or from its generic-stripped form, so with both a base and a derived
            // type registered either could win; no match gives null.
            foreach (var keyValuePair in Instance.subControlFactories)
            {
                if (keyValuePair.Key.IsAssignableFrom(type) || keyValuePair.Key.IsAssignableFrom(type.StripGenericFromType()))
                {
                    return keyValuePair.Value;
                }
            }

            return null;
        }

        /// <summary>
        /// search through all the sub control factories for the closest match, so for type = subclass of T, the factory of T is returned
        /// </summary>
        public IPropertySubControlFactory<Control> FindSubControlFactoryForSuperType(Type type)
        {
            // Tracks the best key so far: the first key that passes
            // IsSubclassExcludingGenericArguments against the type is taken, and a later passing
            // key replaces it when the current best itself passes that same check against the
            // later one.
            Type closestMatchType = null;
            foreach (var keyValuePair in subControlFactories)
            {
                var factoryType = keyValuePair.Key;
                if (factoryType.IsSubclassExcludingGenericArguments(type))
                {
                    if (closestMatchType == null)
                    {
                        closestMatchType = factoryType;
                        continue;
                    }

                    if(closestMatchType.IsSubclassExcludingGenericArguments(factoryType))
                    {
                        closestMatchType = factoryType;
                    }
                }
            }

            // The winning key came from the dictionary itself, so the indexer cannot miss; with no
            // candidate the result is null.
            return closestMatchType != null ? subControlFactories[closestMatchType] : null;
        }

        public static void RegisterSubControlFactory(IPropertySubControlFactory<Control> factory)
        {
            // Registering for a stripped type that is already present replaces that factory
            // instead of throwing, so the last registration wins; a null factory fails here on
            // ValueType.
            var type = factory.ValueType.StripGenericFromType();
            if (Instance.subControlFactories.ContainsKey(type))
            {
                Instance.subControlFactories[type] = factory;
            }
            else
            {
                Instance.subControlFactories.Add(type, factory);
            }
        }

        public void ResetDefaultFactories()
        {
            Instance.DoResetDefaultFactories();
        }

        private void DoResetDefaultFactories()
        {
            // Clearing first drops every custom registration before the defaults go back in.
            subControlFactories.Clear();
            foreach (var factory in DefaultFactories)
            {
                var type = factory.ValueType.StripGenericFromType();
                subControlFactories.Add(type, factory);
            }
        }
    }
}
