/*
 * Builds one state whose points carry the POP of fixed soil stresses. For each profile layer,
 * every fixed stress whose soil is that layer's soil adds a point. The point is placed at a
 * centroid of the layer's outer loop, computed by PolygonUtils.DetermineSafeCentroid, and is given
 * a running label. The state has no state lines.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Components.Persistence.Stability.Version2.Data;
using Quarovan.MacroStability.CSharpWrapper;
using Quarovan.MacroStability.CSharpWrapper.Input;

namespace Quarovan.StixFileWriter;

internal static class PersistableStateFactory
{
    public static IEnumerable<PersistableState> Create(List<FixedSoilStress> fixedSoilStresses, SoilProfile soilProfile, IdFactory idFactory, Dictionary<Surface, string> surfaceDictionary)
    {
        if (fixedSoilStresses == null) throw new ArgumentNullException(nameof(fixedSoilStresses));
        if (soilProfile == null) throw new ArgumentNullException(nameof(soilProfile));
        if (idFactory == null) throw new ArgumentNullException(nameof(idFactory));
        if (surfaceDictionary == null) throw new ArgumentNullException(nameof(surfaceDictionary));

        return [CreateState(fixedSoilStresses, soilProfile, idFactory, surfaceDictionary)];
    }

    /// <summary>
    /// No state point is created for a layer whose soil uses SigmaTau both above and below the
    /// phreatic level. Each matching fixed soil stress adds its own point, so several entries for
    /// one soil give several points in the same layer.
    /// </summary>
    private static PersistableState CreateState(List<FixedSoilStress> fixedSoilStresses, SoilProfile soilProfile, IdFactory idFactory, Dictionary<Surface, string> surfaceDictionary)
    {
        var statePoints = new List<PersistableStatePoint>();
        // The counter is shared across all layers, so labels run through the whole state rather
        // than restarting per layer. For example, two layers each matched by one stress get "SP 1"
        // and "SP 2".
        var statePointCount = 0;
        foreach (var layer in soilProfile.SoilSurfaces)
        {
            if (layer.Soil.ShearStrengthAbovePhreaticLevelModel == ShearStrengthModelType.SigmaTau &&
                layer.Soil.ShearStrengthBelowPhreaticLevelModel == ShearStrengthModelType.SigmaTau)
            {
                continue;
            }

            foreach (var fixedPop in fixedSoilStresses)
            {
                // Soils are compared with !=, so a stress applies only to layers whose Soil
                // compares equal to its own.
                if (layer.Soil != fixedPop.Soil)
                {
                    continue;
                }
                // The lookup happens only when a point is made, so a surface missing from the
                // dictionary throws only for layers that get a point.
                var layerId = surfaceDictionary[layer.Surface];
                statePointCount++;
                var persistableStatePoint = CreatePopStatePoint(layer, idFactory, layerId, fixedPop.POP, statePointCount);
                statePoints.Add(persistableStatePoint);
            }
        }

        // The state's id is drawn after the ids of all its points.
        return new PersistableState
        {
            Id = idFactory.Create(),
            StatePoints = statePoints,
            StateLines = []
        };
    }

    private static PersistableStatePoint CreatePopStatePoint(SoilProfileSurface geometrySurface, IdFactory idFactory, string layerId, double pop, int statePointCount)
    {
        var curvePoints = new List<Point2D>();

        // Each curve of the outer loop contributes one vertex, its head point, with Z used as the
        // second coordinate.
        curvePoints.AddRange(geometrySurface.Surface.OuterLoop.Curves.Select(curve => new Point2D(curve.HeadPoint.X, curve.HeadPoint.Z)));

        Point2D centroidSafe = PolygonUtils.DetermineSafeCentroid(curvePoints);
        
        return new PersistableStatePoint
        {
            Id = idFactory.Create(),
            LayerId = layerId,
            IsProbabilistic = false,
            Point = new PersistablePoint(centroidSafe.X, centroidSafe.Z),
            Stress = CreatePopStress(pop),
            Label = $"SP {statePointCount}"
        };
    }

    /// <summary>
    /// The stress carries only the POP value and marks its state type as POP.
    /// </summary>
    private static PersistableStress CreatePopStress(double pop)
    {
        return new PersistableStress
        {
            Pop = pop,
            StateType = PersistableStateType.POP,
        };
    }
}
