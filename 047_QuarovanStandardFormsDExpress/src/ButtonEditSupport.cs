using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Quarovan.Standard.Reflection;

namespace Quarovan.Standard.Forms.DExpress
{
    public static class ButtonEditSupport
    {
        /// <summary>
        /// Checked in order; the first handler that can handle the property wins.
        /// </summary>
        private static readonly List<IButtonEditHandler> handlers;

        static ButtonEditSupport()
        {
            handlers = new List<IButtonEditHandler>();
            handlers.Add(new FileButtonHandler());
        }

        /// <summary>
        /// Gets the handler.
        /// </summary>
        /// <param name="property">The property.</param>
        /// <returns>Returns the handler capable of handling the property.</returns>
        public static IButtonEditHandler GetHandler(BindPropertyInfo property)
        {
            return handlers.FirstOrDefault(p => p.CanHandle(property));
        }

        /// <summary>
        /// Adds a handler to the collection.
        /// </summary>
        /// <param name="handler">The handler.</param>
        public static void AddHandler(IButtonEditHandler handler)
        {
            // Added handlers come after the file handler, so they cannot take over file-system
            // properties.
            handlers.Add(handler);
        }

    }
}
