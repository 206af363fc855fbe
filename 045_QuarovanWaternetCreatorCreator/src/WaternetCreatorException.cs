/*
 * An Exception subclass that carries only a message, passed unchanged to the base constructor.
 */
using System;

namespace Quarovan.WaternetCreator.Creator
{
    public class WaternetCreatorException : Exception
    {
        public WaternetCreatorException(string message) : base(message) { }
    }
}
