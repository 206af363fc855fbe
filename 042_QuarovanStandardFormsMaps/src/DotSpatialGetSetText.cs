/*
 * Lets DotSpatial legend entries be read and renamed through a shared text get/set contract. Only
 * Category and Layer sources are handled, each through its LegendText property; any other source
 * makes GetText and SetText throw NotSupportedException.
 */
using System;
using Quarovan.Standard.Forms.DExpress;
using DotSpatial.Symbology;

namespace Quarovan.Standard.Forms.Maps
{
    public class DotSpatialGetSetText : IGetSetText
    {
        public bool CanGetSetText(object source)
        {
            // Accepts exactly the types GetText and SetText handle, so a true result means neither
            // call will throw.
            return (source is Category) || (source is Layer);
        }

        public string GetText(object source)
        {
            if(source is Category)
            {
                return ((Category) source).LegendText;
            }

            if(source is Layer)
            {
                return ((Layer) source).LegendText;
            }

            throw new NotSupportedException();
        }

        public void SetText(object source, string text)
        {
            if(source is Layer)
            {
                ((Layer)source).LegendText = text;
                return;
            }

            if(source is Category)
            {
                ((Category)source).LegendText = text;
                return;
            }

            throw new NotSupportedException();
        }
    }
}
