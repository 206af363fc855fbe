using System;
using System.ComponentModel;
using Quarovan.Geometry;
using Quarovan.Standard;
using Quarovan.Standard.EventPublisher;
using Quarovan.Standard.Forms;
using Quarovan.Standard.Forms.DExpress;

namespace Quarovan.Geometry.Forms
{
    /// <summary>
    /// Setup a plugin for the geometry classes
    /// </summary>
    public class GeometryPlugin : Component, IMainFormPlugin
    {
        /// <summary>
        /// Stays null until Configure runs.
        /// </summary>
        private SpatialEditor spatialEditor;

        /// <summary>
        /// Configures the <see cref="SpatialEditor"/> of the main form
        /// </summary>
        /// <param name="mainForm">An instance of type <see cref="MainForm"/></param>
        public void Configure(MainForm mainForm)
        {
            spatialEditor = mainForm.GeometryEditor.SpatialEditor;
            RegisterGeometryDrawingTypes();
            // Subscribes after the editor is set and types are registered, so no created object
            // arrives before the editor can draw it.
            DataEventPublisher.OnCreated += OnPublisherCreated;
        }

        /// <summary>
        /// This method is a do nothing Method, as no AppData used
        /// </summary>
        /// <param name="source">the object to assign</param>
        public void Assign(object source)
        {
        }

        private void RegisterGeometryDrawingTypes()
        {
            spatialEditor.RegisterShapeType(typeof(GeometryPoint), typeof(DrawingPoint));
            spatialEditor.RegisterShapeType(typeof(GeometryCurve), typeof(DrawingLine));
            spatialEditor.RegisterShapeType(typeof(GeometryPointString), typeof(DrawingPointString));
        }

        /// <summary>
        /// Runs for every object the publisher reports as created, so the sender type decides
        /// whether it belongs in the editor. Senders that are not geometry are ignored.
        /// </summary>
        private void OnPublisherCreated(object sender, EventArgs e)
        {
            if (sender is GeometryPoint)
            {
                spatialEditor.AddObject(sender);
                return;
            }

            if (sender is GeometryCurve)
            {
                spatialEditor.AddObject(sender);
                return;
            }

            // GeometryPointString is not tested by name, so it reaches the editor through this
            // general check, as does any other GeometryObject.
            if (sender is GeometryObject)
            {
                spatialEditor.AddObject(sender);
            }
        }
    }
}
