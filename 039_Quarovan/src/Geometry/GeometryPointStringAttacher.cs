/*
 * Keeps attached points on a surface line by setting each point's Z to the line's height at its X.
 * The constructor subscribes to the static data events, and the handlers stay attached until
 * Dispose removes them. A change to the surface line, or to any of its points, refreshes every
 * provider. When an attached point's X changes, only that point's Z is reset. Each refreshed
 * provider is then announced through AfterChange.
 */
using System;
using System.Collections.Generic;
using Quarovan.Standard;
using Quarovan.Standard.Data;
using Quarovan.Standard.EventPublisher;

namespace Quarovan.Geometry
{
    public class GeometryPointStringAttacher: IDisposable
    {
        private readonly DelegatedList<IHasGeometryPointStringAttachedPoints> pointsProviders =
            new DelegatedList<IHasGeometryPointStringAttachedPoints>();

        public GeometryPointStringAttacher()
        {
            DataEventPublisher.OnAfterChange += DataEventPublisher_OnAfterChange;
            DataEventPublisher.OnDataListModified += DataEventPublisher_OnAfterChange;
            // Each provider added through the list gets its heights set at once, unless event
            // publishing is stopped or no surface line provider is set.
            pointsProviders.AddMethod = new SingleArgumentDelegate<IHasGeometryPointStringAttachedPoints>(AddPointProvider);
        }

        /// <summary>
        /// Supplies the surface line whose heights are copied; while it is null, adding providers
        /// and data events change nothing.
        /// </summary>
        public IHasGeometryPointString SurfaceLineProvider { get; set; }

        /// <summary>
        /// Gets all attachments (points) that are actually attached.
        /// </summary>
        public IList<IHasGeometryPointStringAttachedPoints> PointsProviders => pointsProviders;

        public void Dispose()
        {
            DataEventPublisher.OnAfterChange -= DataEventPublisher_OnAfterChange;
            DataEventPublisher.OnDataListModified -= DataEventPublisher_OnAfterChange;
        }

        private void AddPointProvider(IHasGeometryPointStringAttachedPoints pointProvider)
        {
            if (!DataEventPublisher.IsDataEventPublishStopped && (SurfaceLineProvider != null))
                UpdatePointsProvider(pointProvider);
        }

        private void DataEventPublisher_OnAfterChange(object sender, PublishEventArgs e)
        {
            var mustUpdate = false;
            // A change to the surface line object itself alters heights everywhere, so every
            // provider is refreshed.
            if ((SurfaceLineProvider != null) && (sender == SurfaceLineProvider.SurfaceLine))
            {
                mustUpdate = true;
            }
            else if ((sender is GeometryPoint) && (SurfaceLineProvider != null) &&
                     (SurfaceLineProvider.SurfaceLine.Points.Contains(sender as GeometryPoint)))
            {
                // Moving a point of the surface line also changes heights along it, so every
                // provider is refreshed.
                mustUpdate = true;
            }
            else if ((sender is GeometryPoint) && (SurfaceLineProvider != null) && (e.Properties.Length > 0) && (e.Properties[0] == "X"))
            {
                // Otherwise, a point whose first changed property is X is matched by reference
                // against attached points in a copy of the list, and only that point gets a new Z,
                // with no AfterChange raised.
                foreach(var pointsProvider in pointsProviders.ToArray())
                {
                    foreach (var p in pointsProvider.GetGeometryPointStringAttachedPoints())
                    {
                        if (ReferenceEquals(p, sender))
                        {
                            p.Z = SurfaceLineProvider.SurfaceLine.GetZAtX(p.X);
                        }
                    }
                }
            }

            if (mustUpdate)
                Update();
        }

        private void Update()
        {
            foreach (var pointsProvider in pointsProviders)
            {
                UpdatePointsProvider(pointsProvider);
            }
        }

        private void UpdatePointsProvider(IHasGeometryPointStringAttachedPoints pointsProvider)
        {
            foreach (var p in pointsProvider.GetGeometryPointStringAttachedPoints())
            {
                p.Z = SurfaceLineProvider.SurfaceLine.GetZAtX(p.X);
            }
            // Raised once per provider, after all of its points have been set.
            DataEventPublisher.AfterChange(pointsProvider);
        }
    }
}
