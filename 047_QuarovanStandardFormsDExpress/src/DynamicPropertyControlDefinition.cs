/*
 * Bundles a delegate that creates a property control with a property name and type.
 */
using System;

namespace Quarovan.Standard.Forms.DExpress
{
    
    internal struct DynamicPropertyControlDefinition
    {
        public CreatePropertyControlDelegate CreateMethod;
        public string Property;
        public Type Type;
    }
}
