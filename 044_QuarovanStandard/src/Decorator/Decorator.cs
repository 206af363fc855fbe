/*
 * Maps types to decorators and resolves a type by walking up its base types to the nearest
 * registered one, with ObjectDecorator registered for object as the root fallback.
 */
using System;
using System.Collections.Generic;

namespace Quarovan.Standard.Decorator
{
    public static class Decorator
    {
        /// <summary>
        /// Static field initializers run before this body, so the dictionary already exists when
        /// object is registered.
        /// </summary>
        static Decorator()
        {
            RegisterDecorator(typeof (object), new ObjectDecorator());
        }
        static readonly Dictionary<Type, IDecorator> decorators = new Dictionary<Type, IDecorator>();
        public static void RegisterDecorator(Type type, IDecorator decorator)
        {
            decorators[type] = decorator;
        }

        public static IDecorator GetDecorator(Type type)
        {
            if (decorators.ContainsKey(type)) return decorators[type];
            return GetDecorator(type.BaseType);
        }

        public static List<IDecorator> GetDecorators()
        {
            return new List<IDecorator>(decorators.Values);
        }
    }
}
