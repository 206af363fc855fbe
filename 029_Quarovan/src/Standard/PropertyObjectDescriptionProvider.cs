using System;
using System.ComponentModel;

namespace Quarovan.Standard
{
    /// <summary>
    /// Used to register the <see cref="PropertyObjectDescriptor"/>.
    /// </summary>
    public sealed class PropertyObjectDescriptionProvider : TypeDescriptionProvider
    {
        private readonly TypeDescriptionProvider baseProvider;

        /// <summary>
        /// Default constructor setting the base type description provider.
        /// </summary>
        public PropertyObjectDescriptionProvider()
        {
            baseProvider = TypeDescriptor.GetProvider(typeof (IPropertyObject));
        }

        #region implementation of TypeDescriptionProvider

        /// <summary>
        /// Gets the type description provider specified for a type.
        /// </summary>
        /// <param name="objectType">The type to get the description provider for.</param>
        /// <param name="instance">Object argument to create a custom type descriptor. This value can be a null reference
        /// (Nothing in Visual Basic).</param>
        /// <returns>If <paramref name="objectType"/> is <see cref="IPropertyObject"/>,
        /// a new <see cref="PropertyObjectDescriptor"/> is returned
        /// otherwise the default behaviour is maintained.</returns>
        public override ICustomTypeDescriptor GetTypeDescriptor(Type objectType, object instance)
        {
            // Matching is by simple interface name, so an interface named IPropertyObject in any
            // namespace qualifies. The interface type itself does not, since GetInterface searches
            // only the interfaces a type implements.
            if (objectType.GetInterface(typeof(IPropertyObject).Name) != null)
            {
                // A null instance passes through the cast as null. A non-null instance must
                // implement IPropertyObject, or the cast throws InvalidCastException.
                return new PropertyObjectDescriptor(objectType, (IPropertyObject)instance);
            }

            return base.GetTypeDescriptor(objectType, instance);
        }

        #endregion
    }
}
