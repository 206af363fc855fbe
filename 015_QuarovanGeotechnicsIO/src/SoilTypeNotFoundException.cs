/*
 * Exception type with only a parameterless constructor, carrying no custom message or data.
 */
namespace Quarovan.Geotechnics.IO
{
    using System;

    public class SoilTypeNotFoundException : System.Exception
    {
        public SoilTypeNotFoundException()
        {
        }
    }
}
