/*
 * Keeps the waternets of one geometry: each has an optional phreatic line plus head lines and
 * waternet lines, all built from geometry points. The model registers as the geometry's builder
 * listener for waternets, so drawing, point insertion, deletion and renumbering of those lines
 * arrive here. Most creating and removing acts on CurrentWaternet, which HandleDelete and the
 * list-modified handler switch before they act. Edits are bracketed by DataEventPublisher
 * BeforeChange/AfterChange pairs. Validation rebuilds three per-point error lists from point order
 * and geometry bounds; IsGeometryPointValid and Repair then read those lists and the geometry
 * limits.
 */
using Quarovan.Geometry;
using Quarovan.Mathematics;
using Quarovan.Standard;
using Quarovan.Standard.Attributes;
using Quarovan.Standard.Data;
using Quarovan.Standard.EventPublisher;
using Quarovan.Standard.Extensions;
using Quarovan.Standard.Language;
using Quarovan.Standard.Units;
using Quarovan.Standard.Validation;
using Validator = Quarovan.Standard.Validation.Validator;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Xml.Serialization;

namespace Quarovan.Geotechnics
{
    ///<summary>
    ///This is the main model used for Geotechnics.
    ///</summary>
    public class GeotechnicsModel : IDisposable, IGeometryModel, IGeometryBuilderListeners, IRepairer, IVisibleEnabled, IWaternetPropertyManager
    {
        #region Private members

        private double decimateHeight;
        private double designLevel;
        private Geometry.GeometryData geometryData;
        /// <summary>
        /// Backing list for Waternets. Its AddMethod hook is set in the constructor, and the
        /// Waternets property hands out this same instance.
        /// </summary>
        private readonly DelegatedList<Waternet> waternetList = new DelegatedList<Waternet>();
        private bool makeNegativePressureZero;
        private bool useWaterData;
        /// <summary>
        /// Starts as a fresh waternet so the model is never without a current waternet; the
        /// constructor names it and puts it in waternetList.
        /// </summary>
        private Waternet currentWaternet = new Waternet();
        private ExeedingFrequency exceedingFrequency = ExeedingFrequency.OneByTenThousand;
        private long headLineDescriptionCounter = 1;
        /// <summary>
        /// Suffix texts for out-of-limits messages. PopulateErrorList rebuilds them from the
        /// geometry bounds on every validation run, and SetValidationResultText appends the X or Z
        /// variant.
        /// </summary>
        private string isOutsideGeometryX = "";
        private string isOutsideGeometryZ = "";
        private bool setWaternetVisibility = true;
        private string useMSeepNetLocation = "";
        private long waternetDescriptionCounter = 1;
        private long waternetLineDescriptionCounter = 1;

        #endregion

        #region Public members

        /// <summary>
        /// RenumberGeometryObjects resets this to 1. XmlIgnore keeps it and the error lists below
        /// out of XML serialization.
        /// </summary>
        [XmlIgnore]
        public long WaterDataNameIndex { get; set; } = 1;
        /// <summary>
        /// Holds one ValidationResult for each phreatic line point of every waternet.
        /// PopulateErrorList refills it, and IsGeometryPointValid reads whatever the last fill
        /// left.
        /// </summary>
        [XmlIgnore]
        public List<ValidationResult> PhreaticLineErrorList { get; } = new List<ValidationResult>();
        [XmlIgnore]
        public List<ValidationResult> HeadLineErrorList { get; } = new List<ValidationResult>();
        [XmlIgnore]
        public List<ValidationResult> WaternetLineErrorList { get; } = new List<ValidationResult>();

        /// <summary>
        /// The add hook is assigned before the default waternet is added, and the default waternet
        /// becomes both the only list entry and the current one.
        /// </summary>
        public GeotechnicsModel()
        {
            waternetList.AddMethod = AddWaternet;
            currentWaternet.Name = "Waternet 1";
            waternetList.Add(currentWaternet);

            // The subscription is removed only in Dispose. Until then the publisher holds a
            // reference to this model.
            DataEventPublisher.OnDataListModified += DataEventPublisher_OnDataListModified;
        }

        /// <summary>
        /// Flipping visibility is announced under the "WaternetPointList" property name rather than
        /// its own name. Nothing is raised when the value does not change.
        /// </summary>
        public bool SetWaternetVisibility
        {
            get => setWaternetVisibility;
            set
            {
                if (value != setWaternetVisibility)
                {
                    DataEventPublisher.BeforeChange(this, "WaternetPointList");

                    setWaternetVisibility = value;

                    DataEventPublisher.AfterChange(this, "WaternetPointList");
                }
            }
        }

        #endregion

        #region IGeometryModel implementation

        /// <summary>
        /// Assigning a geometry also puts this model into that geometry's listener table under
        /// GeometryType.Waternet, so waternet drawing and deletion are routed here. A null value is
        /// stored without touching any listener table.
        /// </summary>
        public GeometryData Geometry
        {
            get => geometryData;
            set
            {
                geometryData = value;
                if (geometryData != null)
                {
                    geometryData.GeometryBuilderListenersList[GeometryType.Waternet] = this;
                }
            }
        }

        /// <summary>
        /// Dispatches on the parent type. With aToAdd the point is appended, otherwise with
        /// aToInsert it goes in at aIndex, and with both false it is removed if present. For a
        /// phreatic line, the case with both flags false makes no change. Every change is wrapped
        /// in BeforeChange/AfterChange naming the parent's points property, so observers can
        /// refresh just that list.
        /// </summary>
        public void AddOrRemoveListObject(object aParentObject, object aChildObject, bool aToAdd, bool aToInsert, int aIndex)
        {
            if (aParentObject is PhreaticLine)
            {
                var tempPoint3D = aChildObject as GeometryPoint;
                if (aToAdd || aToInsert)
                {
                    if (aToAdd)
                    {
                        DataEventPublisher.BeforeChange(this, "PhreaticLinePoints");
                        ((PhreaticLine)aParentObject).Points.Add(tempPoint3D);
                        DataEventPublisher.AfterChange(this, "PhreaticLinePoints");
                    }
                    else
                    {
                        DataEventPublisher.BeforeChange(this, "PhreaticLinePoints");
                        ((PhreaticLine)aParentObject).Points.Insert(aIndex, tempPoint3D);
                        DataEventPublisher.AfterChange(this, "PhreaticLinePoints");
                    }
                }
            }
            else if (aParentObject is HeadLine)
            {
                var tempPoint3D = aChildObject as GeometryPoint;
                if (aToAdd || aToInsert)
                {
                    if (aToAdd)
                    {
                        DataEventPublisher.BeforeChange(this, "HeadLinePoints");
                        ((HeadLine)aParentObject).Points.Add(tempPoint3D);
                        DataEventPublisher.AfterChange(this, "HeadLinePoints");
                    }
                    else
                    {
                        DataEventPublisher.BeforeChange(this, "HeadLinePoints");
                        ((HeadLine)aParentObject).Points.Insert(aIndex, tempPoint3D);
                        DataEventPublisher.AfterChange(this, "HeadLinePoints");
                    }
                }
                else
                {
                    // The contains check stops a change pair from being raised for a point that is
                    // not on the line.
                    if (((HeadLine)aParentObject).Points.Contains(tempPoint3D))
                    {
                        DataEventPublisher.BeforeChange(this, "HeadLinePoints");
                        ((HeadLine)aParentObject).Points.Remove(tempPoint3D);
                        DataEventPublisher.AfterChange(this, "HeadLinePoints");
                    }
                }
            }
            else if (aParentObject is WaternetLine)
            {
                var tempPoint3D = aChildObject as GeometryPoint;
                if (aToAdd || aToInsert)
                {
                    // For waternet lines one event pair covers both the append and the insert,
                    // instead of a pair inside each branch.
                    DataEventPublisher.BeforeChange(this, "WaternetLinePoints");
                    if (aToAdd)
                    {
                        ((WaternetLine)aParentObject).Points.Add(tempPoint3D);
                    }
                    else
                    {
                        ((WaternetLine)aParentObject).Points.Insert(aIndex, tempPoint3D);
                    }
                    DataEventPublisher.AfterChange(this, "WaternetLinePoints");
                }
                else
                {
                    if (((WaternetLine)aParentObject).Points.Contains(tempPoint3D))
                    {
                        DataEventPublisher.BeforeChange(this, "WaternetLinePoints");
                        ((WaternetLine)aParentObject).Points.Remove(tempPoint3D);
                        DataEventPublisher.AfterChange(this, "WaternetLinePoints");
                    }
                }
            }
        }

        /// <summary>
        /// A null object returns at once and raises no events. Every other call runs inside one
        /// model-level BeforeChange/AfterChange pair, including the nested Remove calls, which open
        /// their own pairs. A point is only removed from its lines when aValidate is set, and then
        /// HandleDelete does the work.
        /// </summary>
        public bool Remove(IGeometryObject aData, bool aValidate)
        {
            var removeDone = false;
            if (aData == null)
            {
                return false;
            }
            DataEventPublisher.BeforeChange(this);
            if (aData is GeometryPoint)
            {
                var deleteList = new List<IGeometryObject>
                {
                    aData
                };
                if (aValidate)
                {
                    HandleDelete(deleteList);
                }
            }
            else if (aData is Waternet)
            {
                // A waternet is taken apart in order: its phreatic line through the nested Remove,
                // which acts only if that line belongs to the current waternet; then its head
                // lines and waternet lines are cleared; then it leaves the list.
                var tempSelectedWaternet = aData as Waternet;
                var tempPhreaticLine = tempSelectedWaternet.PhreaticLine;
                Remove(tempPhreaticLine, aValidate);
                tempSelectedWaternet.ClearHeadlines();
                tempSelectedWaternet.ClearWaternetLines();
                waternetList.Remove(tempSelectedWaternet);
                // When the removed waternet was the current one, the first remaining waternet
                // takes its place.
                if (CurrentWaternet == tempSelectedWaternet)
                {
                    if (waternetList.Count > 0)
                    {
                        CurrentWaternet = waternetList[0];
                    }
                    else
                    {
                        CurrentWaternet = null;
                    }
                }
                DataEventPublisher.Delete(tempSelectedWaternet);
            }
            else if (aData is HeadLine)
            {
                var tempHeadLine = aData as HeadLine;
                // Only head lines of the current waternet are removed. HandleDelete therefore
                // makes the owning waternet current before it calls this. Each point leaves the
                // geometry and gets its own Delete event before the line itself goes.
                if (currentWaternet.HeadLineList.Contains(tempHeadLine))
                {
                    for (var pointIndex = 0; pointIndex < tempHeadLine.Points.Count; pointIndex++)
                    {
                        var tempPoint = tempHeadLine.Points[pointIndex];
                        geometryData.Remove(tempHeadLine.Points[pointIndex], aValidate);
                        DataEventPublisher.Delete(tempPoint);
                    }
                    currentWaternet.RemoveHeadLineList(tempHeadLine);
                    //when a headline is removed, waternetline also needs to modified
                    foreach (var waternetLine in currentWaternet.WaternetLineList)
                    {
                        // Waternet lines that referred to the removed head line, or that already
                        // had none, end up with HeadLine null. ValidateHeadLine later warns about
                        // them, and Repair can link them to the phreatic line.
                        if (tempHeadLine == waternetLine.HeadLine || waternetLine.HeadLine == null)
                        {
                            waternetLine.HeadLine = null;
                        }
                    }

                    DataEventPublisher.Delete(tempHeadLine);
                }
            }
            else if (aData is PhreaticLine)
            {
                var tempPhreaticLine = aData as PhreaticLine;
                // As with head lines, only the current waternet's phreatic line is removed. After
                // the line is cleared the condition on it holds for every pass, so each waternet
                // line whose HeadLine is a phreatic line is reset to null.
                if (currentWaternet.PhreaticLine == tempPhreaticLine)
                {
                    for (var pointIndex = 0; pointIndex < tempPhreaticLine.Points.Count; pointIndex++)
                    {
                        geometryData.Remove(tempPhreaticLine.Points[pointIndex], aValidate);
                    }

                    currentWaternet.PhreaticLine = null;

                    //when a phreaticline is removed, waternetline also needs to modified
                    foreach (var waternetLine in currentWaternet.WaternetLineList)
                    {
                        if (currentWaternet.PhreaticLine == null && waternetLine.HeadLine is PhreaticLine)
                        {
                            waternetLine.HeadLine = currentWaternet.PhreaticLine;
                        }
                    }
                    DataEventPublisher.Delete(tempPhreaticLine);
                }
            }
            else if (aData is WaternetLine)
            {
                var tempWaternetLine = aData as WaternetLine;
                // Its points are taken out of the geometry before the line leaves the current
                // waternet, and then a Delete event is published for the line.
                if (currentWaternet.WaternetLineList.Contains(tempWaternetLine))
                {
                    for (var pointIndex = 0; pointIndex < tempWaternetLine.Points.Count; pointIndex++)
                    {
                        geometryData.Remove(tempWaternetLine.Points[pointIndex], aValidate);
                    }
                    currentWaternet.RemoveWaternetLine(tempWaternetLine);
                    DataEventPublisher.Delete(tempWaternetLine);
                }
            }
            DataEventPublisher.AfterChange(this);
            return removeDone;
        }

        /// <summary>
        /// Removes each object in turn with the same aValidate flag. The value returned is the one
        /// from the last item, and an empty list gives false.
        /// </summary>
        public bool Remove(List<IGeometryObject> aList, bool aValidate)
        {
            var removeDone = false;
            foreach (var tempObject in aList)
            {
                removeDone = Remove(tempObject, aValidate);
            }
            return removeDone;
        }

        public IGeometryObject Create(IGeometryObject aData)
        {
            if (waternetList.Count > 0)
            {
                DataEventPublisher.BeforeChange(this);
            }
            if (aData is Waternet)
            {
                var newWaternet = aData as Waternet;
                waternetList.Add(newWaternet);
                newWaternet.Name = "Waternet " + waternetDescriptionCounter++;
                CurrentWaternet = newWaternet;
                DataEventPublisher.DataListModified(waternetList);
            }
            else if (aData is HeadLine)
            {
                var newHeadLine = aData as HeadLine;
                currentWaternet.AddHeadLineList(newHeadLine);
                newHeadLine.Name = "Head line " + headLineDescriptionCounter++;
            }
            else if (aData is PhreaticLine)
            {
                var newPhreaticLine = aData as PhreaticLine;

                newPhreaticLine.Name = LocalizationManager.GetTranslatedText(typeof(Waternet), "PhreaticLine");
                currentWaternet.PhreaticLine = newPhreaticLine;
            }
            else if (aData is WaternetLine)
            {
                var newWaternetLine = aData as WaternetLine;
                currentWaternet.AddWaternetLine(newWaternetLine);
                newWaternetLine.Name = "Waternet line " + waternetLineDescriptionCounter++;
            }
            if (waternetList.Count > 0)
            {
                DataEventPublisher.AfterChange(this);
            }
            return aData;
        }

        /// <summary>
        /// For each object the owning waternet is found and made current, because the Remove
        /// overloads act only on the current waternet. Objects with no owner are skipped, and the
        /// CurrentWaternet setter ignores the null. The method always returns true.
        /// </summary>
        public bool HandleDelete(List<IGeometryObject> aList)
        {
            foreach (var geometryObject in aList)
            {
                var deleteDone = false;
                var containingWaternet = GetContainingWaternet(geometryObject);
                CurrentWaternet = containingWaternet;
                if (containingWaternet == null)
                {
                    deleteDone = true;
                }

                if (!deleteDone)
                {
                    if (geometryObject is GeometryPoint)
                    {
                        // A point is taken off every head line that contains it. A line left with
                        // one point or none is dropped together with that last point. The index
                        // then steps back because Remove shortened HeadLineList. Example: with
                        // lines [A, B], if A drops, the index returns to 0, which is now B.
                        for (var headlineIndex = 0; headlineIndex < containingWaternet.HeadLineList.Count; headlineIndex++)
                        {
                            var index = -1;
                            if (containingWaternet.HeadLineList[headlineIndex].Points.Contains(geometryObject as GeometryPoint))
                            {
                                index = CurrentWaternet.HeadLineList[headlineIndex].Points.IndexOf(geometryObject as GeometryPoint);
                                DataEventPublisher.Delete(CurrentWaternet.HeadLineList[headlineIndex].Points[index]);
                                containingWaternet.HeadLineList[headlineIndex].AddOrRemoveListObject(geometryObject, false, 0);
                                if (containingWaternet.HeadLineList[headlineIndex].Points.Count <= 1)
                                {
                                    DataEventPublisher.Delete(CurrentWaternet.HeadLineList[headlineIndex].Points[0]);
                                    geometryData.Remove(containingWaternet.HeadLineList[headlineIndex].Points[0], false);
                                    Remove(containingWaternet.HeadLineList[headlineIndex], false);
                                    headlineIndex--;
                                }
                            }
                        }

                        // The phreatic line gets the same treatment. The point leaves the geometry
                        // and the line, and if one point or none remains, the whole phreatic line
                        // is removed through Remove.
                        if (containingWaternet.PhreaticLine != null)
                        {
                            var phreaticLineIndex = -1;
                            if (CurrentWaternet.PhreaticLine.Points.Contains(geometryObject as GeometryPoint))
                            {
                                phreaticLineIndex = CurrentWaternet.PhreaticLine.Points.IndexOf(geometryObject as GeometryPoint);
                            }
                            if (containingWaternet.PhreaticLine.Points.Contains(geometryObject as GeometryPoint))
                            {
                                geometryData.Remove(CurrentWaternet.PhreaticLine.Points[phreaticLineIndex], false);
                                CurrentWaternet.PhreaticLine.AddOrRemoveListObject(CurrentWaternet.PhreaticLine.Points[phreaticLineIndex], false, 0);
                                if (containingWaternet.PhreaticLine.Points.Count <= 1)
                                {
                                    geometryData.Remove(CurrentWaternet.PhreaticLine.Points[0], false);
                                    Remove(containingWaternet.PhreaticLine, false);
                                }
                            }
                        }
                        // Waternet lines follow the head line pattern, including the index
                        // step-back when a line with one point or none is removed from the list
                        // being walked.
                        for (var waternetLineIndex = 0; waternetLineIndex < containingWaternet.WaternetLineList.Count; waternetLineIndex++)
                        {
                            var index = -1;
                            if (containingWaternet.WaternetLineList[waternetLineIndex].Points.Contains(geometryObject as GeometryPoint))
                            {
                                index = CurrentWaternet.WaternetLineList[waternetLineIndex].Points.IndexOf(geometryObject as GeometryPoint);
                                DataEventPublisher.Delete(CurrentWaternet.WaternetLineList[waternetLineIndex].Points[index]);
                                containingWaternet.WaternetLineList[waternetLineIndex].AddOrRemoveListObject(geometryObject as GeometryPoint, false, 0);
                                if (containingWaternet.WaternetLineList[waternetLineIndex].Points.Count <= 1)
                                {
                                    DataEventPublisher.Delete(CurrentWaternet.WaternetLineList[waternetLineIndex].Points[0]);
                                    geometryData.Remove(containingWaternet.WaternetLineList[waternetLineIndex].Points[0], false);
                                    Remove(containingWaternet.WaternetLineList[waternetLineIndex], false);
                                    waternetLineIndex--;
                                }
                            }
                        }
                    }
                    else if (geometryObject is HeadLine)
                    {
                        var deleteHeadLine = geometryObject as HeadLine;
                        Remove(deleteHeadLine, false);
                    }
                    else if (geometryObject is PhreaticLine)
                    {
                        var deletePhreaticLine = geometryObject as PhreaticLine;
                        Remove(deletePhreaticLine, false);
                    }
                    else if (geometryObject is WaternetLine)
                    {
                        var deleteWaternetLine = geometryObject as WaternetLine;
                        Remove(deleteWaternetLine, false);
                    }
                    else if (geometryObject is Waternet)
                    {
                        // A whole waternet: each point of each of its lines leaves the geometry
                        // and each line gets a Delete event before the waternet itself goes
                        // through Remove.
                        var deleteWaternet = geometryObject as Waternet;
                        if (deleteWaternet.PhreaticLine != null)
                        {
                            foreach (var point in deleteWaternet.PhreaticLine.Points)
                            {
                                geometryData.Remove(point, false);
                            }
                            DataEventPublisher.Delete(deleteWaternet.PhreaticLine);
                        }
                        foreach (var headLine in deleteWaternet.HeadLineList)
                        {
                            foreach (var point in headLine.Points)
                            {
                                geometryData.Remove(point, false);
                            }
                            DataEventPublisher.Delete(headLine);
                        }
                        foreach (var waternetLine in deleteWaternet.WaternetLineList)
                        {
                            foreach (var point in waternetLine.Points)
                            {
                                geometryData.Remove(point, false);
                            }
                            DataEventPublisher.Delete(waternetLine);
                        }
                        Remove(containingWaternet, false);
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Returns the first waternet that holds the object, or null when none does or the type is
        /// not one of the five handled. For a point, the search order within each waternet is
        /// phreatic line, then head lines, then waternet lines. A Waternet is matched by reference
        /// against the list, and a phreatic line is matched with Equals.
        /// </summary>
        public Waternet GetContainingWaternet(IGeometryObject aObject)
        {
            if (aObject is GeometryPoint)
            {
                foreach (var waternet in Waternets)
                {
                    if (waternet.PhreaticLine != null && waternet.PhreaticLine.Points.Contains((GeometryPoint)aObject))
                    {
                        return waternet;
                    }
                    foreach (var headLine in waternet.HeadLineList)
                    {
                        if (headLine.Points.Contains((GeometryPoint)aObject))
                        {
                            return waternet;
                        }
                    }
                    foreach (var waternetLine in waternet.WaternetLineList)
                    {
                        if (waternetLine.Points.Contains((GeometryPoint)aObject))
                        {
                            return waternet;
                        }
                    }
                }
            }
            else if (aObject is Waternet)
            {
                foreach (var waternet in Waternets)
                {
                    if (aObject == waternet)
                    {
                        return waternet;
                    }
                }
            }
            else if (aObject is HeadLine)
            {
                foreach (var waternet in Waternets)
                {
                    if (waternet.HeadLineList.Contains((HeadLine)aObject))
                    {
                        return waternet;
                    }
                }
            }
            else if (aObject is PhreaticLine)
            {
                foreach (var waternet in Waternets)
                {
                    if (waternet.PhreaticLine != null && waternet.PhreaticLine.Equals((PhreaticLine)aObject))
                    {
                        return waternet;
                    }
                }
            }
            else if (aObject is WaternetLine)
            {
                foreach (var waternet in Waternets)
                {
                    if (waternet.WaternetLineList.Contains((WaternetLine)aObject))
                    {
                        return waternet;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Builds the line from the points, pins its end X values to the geometry, and adds it to
        /// the current waternet through AddPointsToPointString, which calls Create. The extra
        /// DataListModified call announces the new line in the current waternet's head line list.
        /// </summary>
        public HeadLine CreateHeadLine(List<GeometryPoint> pointList, bool aValidate)
        {
            var newHeadLine = new HeadLine();
            AddPointsToPointString(newHeadLine, pointList);
            DataEventPublisher.DataListModified(currentWaternet.HeadLineList, new object[] { newHeadLine });
            return newHeadLine;
        }

        /// <summary>
        /// When the first point lies to the right of the last, the list is sorted using
        /// GeometryPoint's own ordering before the line is built. Example: X values 10, 5, 0
        /// trigger the sort, and 0, 5, 10 are used as given. At least one point is needed, and the
        /// drawing path only calls this with two or more.
        /// </summary>
        public void GetorCreateHeadLine(List<GeometryPoint> pointList, bool aCheckForSimilarCurve, bool aValidate)
        {
            if (pointList[0].X > pointList[pointList.Count - 1].X)
            {
                pointList.Sort();
            }
            CreateHeadLine(pointList, true);
        }

        /// <summary>
        /// Same path as head lines, except that AddPointsToPointString leaves a waternet line's end
        /// points where they are instead of pinning them to the geometry.
        /// </summary>
        public WaternetLine CreateWaternetLine(List<GeometryPoint> pointList, bool aValidate)
        {
            var newWaternetLine = new WaternetLine();
            AddPointsToPointString(newWaternetLine, pointList);
            DataEventPublisher.DataListModified(CurrentWaternet.WaternetLineList, new object[] { newWaternetLine });
            return newWaternetLine;
        }
        public void GetorCreateWaternetLine(List<GeometryPoint> pointList, bool aCheckForSimilarCurve, bool aValidate)
        {
            CreateWaternetLine(pointList, true);
        }

        /// <summary>
        /// The name is set here and again in Create. Unlike the other two builders, no
        /// DataListModified call follows, and the new line replaces the current waternet's phreatic
        /// line.
        /// </summary>
        public PhreaticLine CreatePhreaticLine(List<GeometryPoint> pointList, bool aValidate)
        {
            var newPhreaticLine = new PhreaticLine
            {
                Name = LocalizationManager.GetTranslatedText(typeof(Waternet), "PhreaticLine")
            };
            AddPointsToPointString(newPhreaticLine, pointList);
            return newPhreaticLine;
        }
        public void GetorCreatePhreaticLine(List<GeometryPoint> pointList, bool aCheckForSimilarCurve, bool aValidate)
        {
            CreatePhreaticLine(pointList, true);
        }

        #endregion

        #region IDisposable Members
        /// <summary>
        /// Detaches the static-event handler attached in the constructor. Nothing else is released
        /// here; DisposeObjects clears the references.
        /// </summary>
        public void Dispose()
        {
            DataEventPublisher.OnDataListModified -= DataEventPublisher_OnDataListModified;
        }

        #endregion

        /// <summary>
        /// Pins the first point of each line in every waternet to geometry Left and the last point
        /// to geometry Right. Waternet lines are included, and Z is left alone. Example: Left -50
        /// and Right 80 give a first X of -50 and a last X of 80. A line with one point gets both
        /// assignments on that point and ends at Right.
        /// </summary>
        public void UpdateGeometryBounds()
        {
            foreach (var waternet in waternetList)
            {
                foreach (var headLine in waternet.HeadLineList)
                {
                    if (headLine.Count > 0)
                    {
                        headLine.Points[0].X = geometryData.Left;
                        headLine.Points[headLine.Points.Count - 1].X = geometryData.Right;
                    }
                }
                if (waternet.PhreaticLine != null && waternet.PhreaticLine.Count > 0)
                {
                    waternet.PhreaticLine.Points[0].X = geometryData.Left;
                    waternet.PhreaticLine.Points[waternet.PhreaticLine.Points.Count - 1].X = geometryData.Right;
                }
                foreach (var waterNetLine in waternet.WaternetLineList)
                {
                    if (waterNetLine.Count > 0)
                    {
                        waterNetLine.Points[0].X = geometryData.Left;
                        waterNetLine.Points[waterNetLine.Points.Count - 1].X = geometryData.Right;
                    }
                }
            }
        }

        #region private methods

        /// <summary>
        /// Hook run by waternetList on add. It gives the waternet a reference to this model as its
        /// IWaternetPropertyManager.
        /// </summary>
        private void AddWaternet(Waternet waternet)
        {
            waternet.WaternetPropertyManager = this;
        }

        /// <summary>
        /// Reacts only to changes of this model's own Waternets list. A listed waternet is renamed
        /// "Waternet " plus the list count (third of three becomes "Waternet 3"), made current, and
        /// filled with copies of the previously current waternet's lines. An unlisted one is added
        /// when the list is empty. Otherwise, if the current waternet has left the list, the first
        /// entry becomes current.
        /// </summary>
        void DataEventPublisher_OnDataListModified(object sender, PublishEventArgs e)
        {
            if (sender == Waternets)
            {
                var prevWaternet = CurrentWaternet;
                foreach (Waternet newWaternet in e.Objects)
                {
                    if (Waternets.Contains(newWaternet))
                    {
                        newWaternet.Name = "Waternet " + (Waternets.Count);
                        CurrentWaternet = newWaternet;
                        // The copy must come after the new waternet becomes current, because the
                        // Create builders it calls always add into CurrentWaternet.
                        CopyWaternet(prevWaternet, newWaternet);
                    }
                    else if (Waternets.Count == 0)
                    {
                        Waternets.Add(newWaternet);
                        CurrentWaternet = newWaternet;
                    }
                    else if (!Waternets.Contains(CurrentWaternet))
                    {
                        CurrentWaternet = Waternets[0];
                    }
                }
            }
        }

        /// <summary>
        /// Rebuilds each line of prevWaternet in the current waternet. Each point is passed to a
        /// new GeometryPoint constructor, so the copied lines hold their own point objects. The
        /// copies go through the normal builders, so phreatic and head line ends are pinned to the
        /// geometry and names come from the counters. The unit weight is copied as well.
        /// </summary>
        private void CopyWaternet(Waternet prevWaternet, Waternet newWaternet)
        {
            if (prevWaternet.PhreaticLine != null)
            {
                var pointsList = new List<GeometryPoint>();
                foreach (var point in prevWaternet.PhreaticLine.Points)
                {
                    var clonePoint = new GeometryPoint(point);
                    pointsList.Add(clonePoint);
                }
                CreatePhreaticLine(pointsList, false);
            }
            if (prevWaternet.HeadLineList != null)
            {
                for (var headlineIndex = 0; headlineIndex < prevWaternet.HeadLineList.Count; headlineIndex++)
                {
                    var pointsList = new List<GeometryPoint>();
                    for (var pointIndex = 0; pointIndex < prevWaternet.HeadLineList[headlineIndex].Points.Count; pointIndex++)
                    {
                        var clonePoint = new GeometryPoint(prevWaternet.HeadLineList[headlineIndex].Points[pointIndex]);
                        pointsList.Add(clonePoint);
                    }
                    CreateHeadLine(pointsList, false);
                }
            }
            if (prevWaternet.WaternetLineList != null)
            {
                for (var waternetLineCount = 0; waternetLineCount < prevWaternet.WaternetLineList.Count; waternetLineCount++)
                {
                    var pointsList = new List<GeometryPoint>();
                    for (var pointIndex = 0; pointIndex < prevWaternet.WaternetLineList[waternetLineCount].Points.Count; pointIndex++)
                    {
                        var clonePoint = new GeometryPoint(prevWaternet.WaternetLineList[waternetLineCount].Points[pointIndex]);
                        pointsList.Add(clonePoint);
                    }
                    CreateWaternetLine(pointsList, false);
                }
            }
            newWaternet.UnitWeight = prevWaternet.UnitWeight;
        }

        /// <summary>
        /// Drawing entry for waternet lines. aSender must be a List&lt;Point3D&gt;, and fewer than
        /// two points are ignored. The conversion and creation form one undo action inside one
        /// change pair, so a single undo removes the whole line.
        /// </summary>
        private void CreateWaternetLine(object aSender)
        {
            if (((List<Point3D>)aSender).Count < 2)
            {
                return;
            }
            UndoRedoManager.Instance.BeginAction();
            DataEventPublisher.BeforeChange(this);
            Point3D point = null;
            var pointStringPoints = new List<GeometryPoint>();
            for (var index = 0; index < ((List<Point3D>)aSender).Count; index++)
            {
                var geomPoint = new GeometryPoint();
                point = ((List<Point3D>)aSender)[index];
                geomPoint.X = point.X;
                geomPoint.Y = point.Y;
                geomPoint.Z = point.Z;
                pointStringPoints.Add(geomPoint);
            }

            GetorCreateWaternetLine(pointStringPoints, false, false);

            DataEventPublisher.AfterChange(this);
            UndoRedoManager.Instance.EndAction();
        }

        /// <summary>
        /// Only acts when the current waternet has no phreatic line yet; otherwise the drawn points
        /// are dropped. Reassigning CurrentWaternet to itself re-raises its change events, because
        /// the setter notifies for any non-null value.
        /// </summary>
        private void CreatePhreaticLine(object aSender)
        {
            if (CurrentWaternet.PhreaticLine == null)
            {
                CurrentWaternet = CurrentWaternet;
                if (((List<Point3D>)aSender).Count < 2)
                {
                    return;
                }
                UndoRedoManager.Instance.BeginAction();
                DataEventPublisher.BeforeChange(this);
                Point3D point = null;
                var pointStringPoints = new List<GeometryPoint>();
                for (var index = 0; index < ((List<Point3D>)aSender).Count; index++)
                {
                    var geomPoint = new GeometryPoint();
                    point = ((List<Point3D>)aSender)[index];
                    geomPoint.X = point.X;
                    geomPoint.Y = point.Y;
                    geomPoint.Z = point.Z;
                    pointStringPoints.Add(geomPoint);
                }

                GetorCreatePhreaticLine(pointStringPoints, false, false);

                DataEventPublisher.AfterChange(this);
                UndoRedoManager.Instance.EndAction();
            }
        }

        /// <summary>
        /// Same drawing path as waternet lines. Here the current-waternet refresh falls inside the
        /// change pair, and creation goes through GetorCreateHeadLine, which may sort the points.
        /// </summary>
        private void CreateHeadLine(object aSender)
        {
            if (((List<Point3D>)aSender).Count < 2)
            {
                return;
            }
            UndoRedoManager.Instance.BeginAction();
            DataEventPublisher.BeforeChange(this);
            CurrentWaternet = CurrentWaternet;
            Point3D point = null;
            var pointStringPoints = new List<GeometryPoint>();
            for (var index = 0; index < ((List<Point3D>)aSender).Count; index++)
            {
                var geomPoint = new GeometryPoint();
                point = ((List<Point3D>)aSender)[index];
                geomPoint.X = point.X;
                geomPoint.Y = point.Y;
                geomPoint.Z = point.Z;
                pointStringPoints.Add(geomPoint);
            }

            GetorCreateHeadLine(pointStringPoints, false, false);

            DataEventPublisher.AfterChange(this);
            UndoRedoManager.Instance.EndAction();
        }

        /// <summary>
        /// Looks for the segment the point lies on, checking with Routines2D.DoesPointExistInLine
        /// in the X-Z plane and a tolerance of 1e-3. On a match the point's X and Z are moved to
        /// the closest spot on that segment, and the index after the segment start is returned.
        /// Example: points at X 0, 10, 20 and a new point near X 12 give 2. With no match the
        /// result is Count-1, just before the last point, which is -1 for an empty list.
        /// </summary>
        private int GetPointInsertIndex(IList<GeometryPoint> pointList, GeometryPoint point)
        {
            for (var index = 0; index + 1 < pointList.Count; index++)
            {
                var firstPoint = new Point2D(pointList[index].X, pointList[index].Z);
                var secondPoint = new Point2D(pointList[index + 1].X, pointList[index + 1].Z);
                var checkPoint = new Point2D(point.X, point.Z);
                if (Routines2D.DoesPointExistInLine(firstPoint, secondPoint, checkPoint, 1e-3))
                {
                    Routines2D.GetPointOnLineClosestTo(checkPoint.X, checkPoint.Y, firstPoint.X, firstPoint.Y, secondPoint.X, secondPoint.Y, out var xp, out var yp);
                    point.X = xp;
                    point.Z = yp;
                    return index + 1;
                }
            }
            return pointList.Count - 1;
        }

        /// <summary>
        /// Adds the points in the order given, then pins the end X values to geometry Left and
        /// Right for every kind of line except waternet lines. The curve must receive at least one
        /// point. Create then registers it with the current waternet and names it.
        /// </summary>
        private void AddPointsToPointString(GeometryPointString newCurve, List<GeometryPoint> pointList)
        {
            int index = 0;
            foreach (var geomPoint in pointList)
            {
                newCurve.AddOrRemoveListObject(geomPoint, true, index);
                index++;
            }

            if (!(newCurve is WaternetLine))
            {
                newCurve.Points[0].X = geometryData.Left;
                newCurve.Points[newCurve.Points.Count - 1].X = geometryData.Right;
            }

            //Add to the model
            Create(newCurve);
        }

        /// <summary>
        /// Moves one coordinate of a point onto a geometry limit. A value below the minimum goes to
        /// the minimum, and any other value goes to the maximum. Repair calls this only for its
        /// "Outside geometry limits" id.
        /// </summary>
        private void SetValueOfPoint(bool isValueX, GeometryPoint geomPoint)
        {
            if (isValueX)
            {
                if (geomPoint.X < geometryData.MinGeometryPointsX)
                {
                    geomPoint.X = geometryData.MinGeometryPointsX;
                }
                else
                {
                    geomPoint.X = geometryData.MaxGeometryPointsX;
                }
            }
            else
            {
                if (geomPoint.Z < geometryData.MinGeometryPointsZ)
                {
                    geomPoint.Z = geometryData.MinGeometryPointsZ;
                }
                else
                {
                    geomPoint.Z = geometryData.MaxGeometryPointsZ;
                }
            }
        }
        #endregion

        #region utility methods

        /// <summary>
        /// Drops the references to the current waternet and the geometry. Anything that reads the
        /// geometry bounds or CurrentWaternet needs them assigned again first.
        /// </summary>
        public void DisposeObjects()
        {
            currentWaternet = null;
            geometryData = null;
        }

        public void UpdateCounters()
        {
            var tempDescriptionIndex = waternetList.Count;
            var maxIndex = 1L;
            foreach (var waternet in waternetList)
            {
                var tempListCount = waternet.WaternetLineList.Count;
                var maxValue = 1L;
                foreach (var waternetLine in waternet.WaternetLineList)
                {
                    var strArray = "";
                    var captured = waternetLine.Name.GetContainingValue(ref strArray);
                    if (captured && maxValue < long.Parse(strArray))
                    {
                        maxValue = long.Parse(strArray);
                    }
                }
                if (maxValue > tempListCount)
                {
                    waternetLineDescriptionCounter = maxValue;
                }
                else
                {
                    waternetLineDescriptionCounter = tempListCount + 1;
                }

                tempListCount = waternet.HeadLineList.Count;
                maxValue = 1;
                foreach (var waternetHeadLine in waternet.HeadLineList)
                {
                    var strArray = "";
                    var captured = waternetHeadLine.Name.GetContainingValue(ref strArray);
                    if (captured && maxValue < long.Parse(strArray))
                    {
                        maxValue = long.Parse(strArray);
                    }
                }
                if (maxValue > tempListCount)
                {
                    headLineDescriptionCounter = maxValue;
                }
                else
                {
                    headLineDescriptionCounter = tempListCount + 1;
                }

                var str = "";
                var found = waternet.Name.GetContainingValue(ref str);
                if (found && maxIndex < long.Parse(str))
                {
                    maxIndex = long.Parse(str);
                }
                if (maxIndex > tempDescriptionIndex)
                {
                    waternetDescriptionCounter = maxIndex;
                }
                else
                {
                    waternetDescriptionCounter = tempDescriptionIndex + 1;
                }
            }
        }

        /// <summary>
        /// Inserts new points next to a highlighted point, or into a highlighted line. For a point,
        /// the search covers the current waternet's phreatic line, then its head lines, then its
        /// waternet lines, and this search runs only when the current waternet has a phreatic line.
        /// The new point goes right after the highlighted one, and phreatic and head lines are
        /// re-sorted. Returns whether any point went in.
        /// </summary>
        public bool CreateGeometryObject(List<IGeometryObject> geometryObjectList, IGeometryObject identifierObject)
        {
            var isDone = false;
            if (geometryObjectList.Count > 0)
            {
                foreach (var geometryObject in geometryObjectList)
                {
                    if (identifierObject is GeometryPoint && geometryObject is GeometryPoint)
                    {
                        var tempHilightedPoint = identifierObject as GeometryPoint;
                        var singlePhreaticLinePoint = geometryObject as GeometryPoint;
                        if (CurrentWaternet != null && CurrentWaternet.PhreaticLine != null)
                        {
                            if (CurrentWaternet.PhreaticLine.Points.Contains(tempHilightedPoint))
                            {
                                isDone = true;
                                var currentHilightedPointIndex = CurrentWaternet.PhreaticLine.Points.IndexOf(tempHilightedPoint);
                                CurrentWaternet.PhreaticLine.AddOrRemoveListObject(singlePhreaticLinePoint, true, currentHilightedPointIndex + 1);
                                CurrentWaternet.PhreaticLine.Points.Sort();
                            }
                            else if (CurrentWaternet.HeadLineList.Count > 0)
                            {
                                foreach (var tempHeadLine in CurrentWaternet.HeadLineList)
                                {
                                    if (tempHeadLine.Points.Contains(tempHilightedPoint))
                                    {
                                        isDone = true;
                                        var currentHilightedPointIndex = tempHeadLine.Points.IndexOf(tempHilightedPoint);
                                        tempHeadLine.AddOrRemoveListObject(singlePhreaticLinePoint, true, currentHilightedPointIndex + 1);
                                        tempHeadLine.Points.Sort();
                                        break;
                                    }
                                }
                            }
                            if (CurrentWaternet.WaternetLineList.Count > 0 && !isDone)
                            {
                                foreach (var tempWaternetLIne in CurrentWaternet.WaternetLineList)
                                {
                                    if (tempWaternetLIne.Points.Contains(tempHilightedPoint))
                                    {
                                        isDone = true;
                                        var currentHilightedPointIndex = tempWaternetLIne.Points.IndexOf(tempHilightedPoint);
                                        tempWaternetLIne.AddOrRemoveListObject(singlePhreaticLinePoint, true, currentHilightedPointIndex + 1);
                                        break;
                                    }
                                }
                            }
                        }
                    }
                    // When the identifier is a line, the first point in the list is added at index
                    // 0 and the loop ends. Phreatic and head lines are then sorted, and waternet
                    // lines keep the inserted order.
                    if (geometryObject is GeometryPoint)
                    {
                        if (identifierObject is PhreaticLine)
                        {
                            isDone = true;
                            ((PhreaticLine)identifierObject).AddOrRemoveListObject((GeometryPoint)geometryObject, true, 0);
                            ((PhreaticLine)identifierObject).Points.Sort();
                            break;
                        }
                        if (identifierObject is HeadLine)
                        {
                            isDone = true;
                            ((HeadLine)identifierObject).AddOrRemoveListObject((GeometryPoint)geometryObject, true, 0);
                            ((HeadLine)identifierObject).Points.Sort();
                            break;
                        }
                        if (identifierObject is WaternetLine)
                        {
                            isDone = true;
                            ((WaternetLine)identifierObject).AddOrRemoveListObject((GeometryPoint)geometryObject, true, 0);
                            break;
                        }
                    }
                }
            }
            return isDone;
        }

        /// <summary>
        /// Listener callbacks that this model leaves without effect.
        /// </summary>
        public void DeleteGeometryListenerObjects(List<IGeometryObject> aGeometryList)
        {
        }

        public void UpdateGeometryObject(object aSender)
        {
        }

        public void ReassignModelObjects(IGeometryObject aSender, IGeometryObject aReassignmentObject)
        {
        }

        public void ReNumberObjects(Type aObjectType, ref long aStartIndex)
        {
        }

        /// <summary>
        /// Inserts the point into the highlighted line at the index GetPointInsertIndex picks,
        /// which may also move the point onto the segment it hit. The insert goes through
        /// AddOrRemoveListObject, so change events fire. Only phreatic line points get their Name
        /// set to that index. A null point or an unknown type returns false.
        /// </summary>
        public bool AddPoint(GeometryPoint addedPoint, IGeometryObject hilightedObject)
        {
            if (hilightedObject is PhreaticLine && addedPoint != null)
            {
                var currPhraticLine = hilightedObject as PhreaticLine;
                var tmpPointList = new List<GeometryPoint>();
                tmpPointList.AddRange(currPhraticLine.Points);
                tmpPointList.Add(addedPoint);
                var index = GetPointInsertIndex(currPhraticLine.Points, addedPoint);
                addedPoint.Name = index.ToString();
                AddOrRemoveListObject(currPhraticLine, addedPoint, false, true, index);
                return true;
            }

            if (hilightedObject is HeadLine && addedPoint != null)
            {
                var currHeadline = hilightedObject as HeadLine;
                var tmpPointList = new List<GeometryPoint>();
                tmpPointList.AddRange(currHeadline.Points);
                tmpPointList.Add(addedPoint);
                var index = GetPointInsertIndex(currHeadline.Points, addedPoint);
                AddOrRemoveListObject(currHeadline, addedPoint, false, true, index);
                return true;
            }

            if (hilightedObject is WaternetLine && addedPoint != null)
            {
                var currWaternetLine = hilightedObject as WaternetLine;
                var tmpPointList = new List<GeometryPoint>();
                tmpPointList.AddRange(currWaternetLine.Points);
                tmpPointList.Add(addedPoint);
                var index = GetPointInsertIndex(currWaternetLine.Points, addedPoint);
                AddOrRemoveListObject(currWaternetLine, addedPoint, false, true, index);
                return true;
            }
            return false;
        }

        #endregion

        #region Validation

        /// <summary>
        /// Customized validate method which validates the waternets for failures in validations.
        /// </summary>
        /// <returns>Validation result indicating the results.</returns>
        [Validate]
        public IValidationResult[] ValidateWaternet(ValidationType validationType, Waternet waternet, ref List<int> phreaticLineInvalidRowIndex, ref List<int> headLineInvalidRowindex, ref List<int> headLineInvalidColumnIndex)
        {
            // Null ref lists are replaced by empty ones so callers can read them, but this method
            // adds nothing to them.
            if (phreaticLineInvalidRowIndex == null)
            {
                phreaticLineInvalidRowIndex = new List<int>();
            }
            if (headLineInvalidRowindex == null)
            {
                headLineInvalidRowindex = new List<int>();
            }
            if (headLineInvalidColumnIndex == null)
            {
                headLineInvalidColumnIndex = new List<int>();
            }

            var results = new List<IValidationResult>();
            // Without a specific waternet, every waternet is validated when UseWaterData is set,
            // otherwise only the current one. Per waternet, the results list the waternet's own
            // Validator output first, then phreatic line results, then head line results.
            if (waternet == null)
            {
                foreach (var waternetObject in Waternets)
                {
                    if (UseWaterData || waternetObject == CurrentWaternet)
                    {
                        var phreaticLineValidationResults = ValidatePhreaticLine(waternetObject);
                        var headLineValidationResults = ValidateHeadLine(waternetObject);
                        var waternetValidationResults = Validator.Validate(waternetObject);

                        results.AddRange(waternetValidationResults);
                        results.AddRange(phreaticLineValidationResults);
                        results.AddRange(headLineValidationResults);
                    }
                }
            }
            else
            {
                // With a specific waternet only the PhreaticLine and HeadLine validation types
                // produce results; any other type returns an empty array.
                if (validationType == ValidationType.PhreaticLine)
                {
                    IValidationResult tempResult = null;
                    var phreaticLineValidationResults = ValidatePhreaticLine(waternet);
                    if (tempResult != null)
                    {
                        results.Add(tempResult);
                    }
                    results.AddRange(phreaticLineValidationResults);
                }
                else if (validationType == ValidationType.HeadLine)
                {
                    IValidationResult tempResult = null;
                    var headLineValidationResults = ValidateHeadLine(waternet);
                    if (tempResult != null)
                    {
                        results.Add(tempResult);
                    }
                    results.AddRange(headLineValidationResults);
                }
            }
            return results.ToArray();
        }

        /// <summary>
        /// PopulateErrorList rebuilds the error lists for all waternets, not just this one, and
        /// needs the geometry to be set. Each phreatic line entry whose ID contains "AtSamePoint"
        /// gives one "values are similar" warning per invalid property. A waternet with lines but
        /// no phreatic line gets a single missing-line warning.
        /// </summary>
        public ValidationResult[] ValidatePhreaticLine(Waternet waternet)
        {
            var results = new List<ValidationResult>();
            if (waternet.PhreaticLine != null)
            {
                PopulateErrorList();
                results = PopulateValidationResult(PhreaticLineErrorList, waternet.Name, "X");
                foreach (var validationResult in PhreaticLineErrorList)
                {
                    foreach (var item in validationResult.InvalidProperties)
                    {
                        if (validationResult.ID.Contains("AtSamePoint"))
                        {
                            results.Add(new ValidationResult(ValidationResultType.Warning, ((GeometryPoint)validationResult.Subject).Description + " " + ((IGeometryObject)validationResult.Subject).Name + " values are similar to the previous points values", validationResult.Subject, "Geometry GeometryPoint", "Same Start and End GeometryPoint", this));
                        }
                    }
                }
            }
            else if (waternet.PhreaticLine == null)
            {
                if (waternet.HeadLineList.Count > 0 || waternet.WaternetLineList.Count > 0)
                {
                    results.Add(new ValidationResult(ValidationResultType.Warning, "No phreatic line available in " + waternet.Name + ".", waternet, "PhreaticLine", "Phreatic line missing in current waternet"));
                }
            }
            return results.ToArray();
        }

        /// <summary>
        /// The error lists are rebuilt once per head line, with the same outcome each time.
        /// Waternet lines are then checked for a missing head line and for having no points. The
        /// last text of each of those warnings is an id that Repair and GetRepairDescription
        /// handle.
        /// </summary>
        public ValidationResult[] ValidateHeadLine(Waternet waternet)
        {
            var results = new List<ValidationResult>();
            if (waternet != null)
            {
                foreach (var headLine in waternet.HeadLineList.ToArray())
                {
                    PopulateErrorList();
                    results = PopulateValidationResult(HeadLineErrorList, "Head line", "X");
                }
                foreach (var validationResult in HeadLineErrorList)
                {
                    foreach (var item in validationResult.InvalidProperties)
                    {
                        // Only duplicate head line points become a "values are similar" warning.
                        if (validationResult.ID.Contains("AtSamePoint"))
                        {
                            results.Add(new ValidationResult(ValidationResultType.Warning, ((GeometryPoint)validationResult.Subject).Description + " " + ((IGeometryObject)validationResult.Subject).Name + " values are similar to the previous points values", validationResult.Subject, "Geometry GeometryPoint", "Same Start and End GeometryPoint", this));
                        }
                    }
                }
            }
            if (waternet.WaternetLineList.Count > 0)
            {
                var tempWaterNetLineCount = waternet.WaternetLineList.Count;
                for (var waternetLineCount = 0; waternetLineCount < tempWaterNetLineCount; waternetLineCount++)
                {
                    if (waternet.WaternetLineList[waternetLineCount].HeadLine == null)
                    {
                        results.Add(new ValidationResult(ValidationResultType.Warning, waternet.WaternetLineList[waternetLineCount].Name + " is not associated to a head line or phreatic line", waternet.WaternetLineList[waternetLineCount], "WaternetLine", "Associated head line missing in current waternetline", this));
                    }

                    if (waternet.WaternetLineList[waternetLineCount].Points.Count < 1)
                    {
                        results.Add(new ValidationResult(ValidationResultType.Warning, waternet.WaternetLineList[waternetLineCount].Name + " does not have any points definings it's geometry", waternet.WaternetLineList[waternetLineCount], "WaternetLine", "Geometry Points missing in current waternetline", this));
                    }
                }
            }
            return results.ToArray();
        }

        /// <summary>
        /// Same pattern for waternet lines, except that each invalid property name is tested for
        /// "AtSamePoint" instead of the result's ID.
        /// </summary>
        public ValidationResult[] ValidateWaternetLine(Waternet waternet)
        {
            var results = new List<ValidationResult>();
            if (waternet != null)
            {
                foreach (var waternetLine in waternet.WaternetLineList)
                {
                    PopulateErrorList();
                    results.AddRange(PopulateValidationResult(WaternetLineErrorList, "Waternet line", "X"));
                }
                foreach (var validationResult in WaternetLineErrorList)
                {
                    foreach (var item in validationResult.InvalidProperties)
                    {
                        if (item.Contains("AtSamePoint"))
                        {
                            results.Add(new ValidationResult(ValidationResultType.Warning, ((GeometryPoint)validationResult.Subject).Description + " " + ((IGeometryObject)validationResult.Subject).Name + " values are similar to the previous points values", validationResult.Subject, "Geometry GeometryPoint", "Same Start and End GeometryPoint", this));
                        }
                    }
                }
            }
            return results.ToArray();
        }

        /// <summary>
        /// Reads the lists left by the last validation run, so it reflects point edits only after
        /// validation runs again. A point is invalid when any entry for that exact point object
        /// lists the property.
        /// </summary>
        public bool IsGeometryPointValid(GeometryPoint pointToBeValidated, string property)
        {
            if (!IsPointValid(PhreaticLineErrorList, pointToBeValidated, property))
            {
                return false;
            }
            if (!IsPointValid(HeadLineErrorList, pointToBeValidated, property))
            {
                return false;
            }
            if (!IsPointValid(WaternetLineErrorList, pointToBeValidated, property))
            {
                return false;
            }
            return true;
        }

        private List<ValidationResult> PopulateValidationResult(List<ValidationResult> errorInputList, string scope, string proertyKey)
        {
            var results = new List<ValidationResult>();
            foreach (var validationResult in errorInputList)
            {
            }
            return results;
        }

        private ValidationResult SetValidationResultText(object inValidObject, string scope, string property, bool isHorzontal, string invalidType)
        {
            var validationDescription = new ValidationResult(ValidationResultType.Warning, "", inValidObject, property, scope, this);
            var messageAdd = "";
            if (invalidType == "GreaterThanMax" || invalidType == "LessThanMin")
            {
                validationDescription.AddPropertyAndID(property, invalidType);
                if (isHorzontal)
                {
                    messageAdd = isOutsideGeometryX;
                }
                else
                {
                    messageAdd = isOutsideGeometryZ;
                }
                if (inValidObject.GetType() == typeof(GeometryPoint))
                {
                    validationDescription.Text = ((GeometryPoint)inValidObject).Description + " " + ((IGeometryObject)inValidObject).Name + " data is invalid : " + property + " " + messageAdd;
                }
                else if (inValidObject is IGeometryObject)
                {
                    validationDescription.Text = ((IGeometryObject)inValidObject).Name + " data is invalid : " + property + " " + messageAdd;
                }
                else
                {
                    validationDescription.Text = inValidObject + " data is invalid : " + property + " " + messageAdd;
                }
            }
            else if (invalidType == "NotIncreasing")
            {
                validationDescription.AddPropertyAndID(property, "NotIncreasing");
                validationDescription.Text = ((GeometryPoint)inValidObject).Description + " " + ((IGeometryObject)inValidObject).Name + " data is invalid : " + property + " value not in increasing order";
            }
            return validationDescription;
        }

        /// <summary>
        /// Converts a length into the user's unit, rounds it to three decimals and adds the unit
        /// text. Example: 12.34567 with a user unit of m reads "12.346 m".
        /// </summary>
        private string GetUserValue(double value)
        {
            var measureUnit = UnitsManager.GetUserUnitString(UnitType.Length);
            return (Math.Round(UnitsManager.GetUserValue(UnitType.Length, value), 3) + " " + measureUnit);
        }

        /// <summary>
        /// Clears all three lists and rebuilds the limit suffixes from the geometry bounds. It then
        /// adds one result for every point of every line in every waternet, in line order. ToArray
        /// snapshots keep the walk independent of the live lists.
        /// </summary>
        private void PopulateErrorList()
        {
            HeadLineErrorList.Clear();
            WaternetLineErrorList.Clear();
            PhreaticLineErrorList.Clear();
            isOutsideGeometryX = " is outside geometry limits (" + GetUserValue(geometryData.MinGeometryPointsX) + " to " + GetUserValue(geometryData.MaxGeometryPointsX) + " )";
            isOutsideGeometryZ = " is outside geometry limits (" + GetUserValue(geometryData.MinGeometryPointsZ) + " to " + GetUserValue(geometryData.MaxGeometryPointsZ) + " )";
            foreach (var waternet in Waternets)
            {
                if (waternet.PhreaticLine != null)
                {
                    foreach (var point in waternet.PhreaticLine.Points.ToArray())
                    {
                        PhreaticLineErrorList.Add(GetInValidProperties(waternet, point));
                    }
                }
                foreach (var headLine in waternet.HeadLineList.ToArray())
                {
                    foreach (var point in headLine.Points.ToArray())
                    {
                        HeadLineErrorList.Add(GetInValidProperties(waternet, point));
                    }
                }
                foreach (var waternetLine in waternet.WaternetLineList.ToArray())
                {
                    foreach (var point in waternetLine.Points.ToArray())
                    {
                        WaternetLineErrorList.Add(GetInValidProperties(waternet, point));
                    }
                }
            }
        }

        /// <summary>
        /// Builds one ValidationResult for a point, and returns null only for null input. The exact
        /// type-name test leaves out subclasses of GeometryPoint. The point's list is the phreatic
        /// line if that holds it. Otherwise the head lines are searched and then the waternet
        /// lines, so a match in a waternet line replaces a head line match. The Subject is set even
        /// when nothing is wrong, so IsPointValid can still match the entry.
        /// </summary>
        private ValidationResult GetInValidProperties(Waternet waternet, object objectToBeValidated)
        {
            var validationResult = new ValidationResult();
            if (objectToBeValidated == null)
            {
                return null;
            }
            if (objectToBeValidated.GetType().ToString() == "Quarovan.Geometry.GeometryPoint")
            {
                var geometryPoint = objectToBeValidated as GeometryPoint;
                IList<GeometryPoint> tempPointList = new List<GeometryPoint>();
                if (waternet != null)
                {
                    var containsInWaternet = false;
                    var isWaternetLineType = false;
                    if (waternet.PhreaticLine != null && waternet.PhreaticLine.Points.Contains(geometryPoint))
                    {
                        tempPointList = waternet.PhreaticLine.Points;
                        containsInWaternet = true;
                    }
                    else
                    {
                        foreach (var headLine in waternet.HeadLineList)
                        {
                            if (headLine.Points.Contains(geometryPoint))
                            {
                                tempPointList = headLine.Points;
                                containsInWaternet = true;
                                break;
                            }
                        }
                        foreach (var waternetLine in waternet.WaternetLineList)
                        {
                            if (waternetLine.Points.Contains(geometryPoint))
                            {
                                tempPointList = waternetLine.Points;
                                containsInWaternet = true;
                                isWaternetLineType = true;
                                break;
                            }
                        }
                    }
                    if (containsInWaternet)
                    {
                        var currentHilightedPointIndex = tempPointList.IndexOf(geometryPoint);
                        // Order checks apply to phreatic and head lines only, and compare against
                        // the previous point. Example: a previous point at (5, 1) followed by (4,
                        // 1) gives NotIncreasing. Followed by (5.00005, 1.00002), both gaps are
                        // below 0.0001, so it gives AtSamePoint.
                        if (!isWaternetLineType)
                        {
                            if (currentHilightedPointIndex > 0)
                            {
                                if (tempPointList[currentHilightedPointIndex - 1].X > geometryPoint.X)
                                {
                                    validationResult.AddPropertyAndID("X", "NotIncreasing");
                                }
                                else if ((Math.Abs(tempPointList[currentHilightedPointIndex - 1].X - geometryPoint.X) < 0.0001 &&
                                        Math.Abs(tempPointList[currentHilightedPointIndex - 1].Z - geometryPoint.Z) < 0.0001))
                                {
                                    validationResult.AddPropertyAndID("X", "AtSamePoint");
                                }
                            }
                        }
                        // Bounds are checked only when the geometry has surfaces, and only on X.
                        if (geometryData.Surfaces.Count > 0)
                        {
                            if (OutsideGeometryAlone(geometryPoint, "X", true) != "UnKnown")
                            {
                                if (OutsideGeometryAlone(geometryPoint, "X", true) == "LessThanMin")
                                {
                                    validationResult.AddPropertyAndID("X", "LessThanMin");
                                }
                                else
                                {
                                    validationResult.AddPropertyAndID("X", "GreaterThanMax");
                                }
                            }
                        }
                    }
                }
            }
            validationResult.Subject = objectToBeValidated;
            return validationResult;
        }

        /// <summary>
        /// Reads the named property through reflection, converts it to double, and compares it with
        /// the X or Z limits. "UnKnown" means inside the range, limits included. Example with
        /// limits 0 and 100: -1 gives LessThanMin, 100 gives UnKnown, 100.1 gives GreaterThanMax.
        /// </summary>
        private string OutsideGeometryAlone(object objectTobeValidated, string property, bool isMinMaxHorizontal)
        {
            var sampleValue = Convert.ToDouble(objectTobeValidated.GetType().GetProperty(property).GetValue(objectTobeValidated, null));
            if (isMinMaxHorizontal)
            {
                if (sampleValue < geometryData.MinGeometryPointsX)
                {
                    return "LessThanMin";
                }

                if (sampleValue > geometryData.MaxGeometryPointsX)
                {
                    return "GreaterThanMax";
                }
            }
            else
            {
                if (sampleValue < geometryData.MinGeometryPointsZ)
                {
                    return "LessThanMin";
                }

                if (sampleValue > geometryData.MaxGeometryPointsZ)
                {
                    return "GreaterThanMax";
                }
            }
            return "UnKnown";
        }

        private bool IsPointValid(List<ValidationResult> errorList, GeometryPoint pointToBeValidated, string property)
        {
            foreach (var validationResult in errorList)
            {
                // Subjects are compared by reference, so a point equal in value but a different
                // object does not match.
                if (validationResult.Subject == pointToBeValidated)
                {
                    foreach (var item in validationResult.InvalidProperties)
                    {
                        if (item == property)
                        {
                            return false;
                        }
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Resets the counters to 1 and lets the geometry renumber the names. The head line and
        /// waternet line counters are passed by ref and not reset between waternets, so whatever
        /// RenumberGeometryItems leaves in them carries into the next waternet's lines.
        /// </summary>
        public void RenumberGeometryObjects()
        {
            waternetDescriptionCounter = 1;
            if (waternetList.Count > 0)
            {
                geometryData.RenumberGeometryItems(waternetList.ConvertAll<IGeometryObject>(geometryData.GeometryToObject), "Waternet", ref waternetDescriptionCounter, false);
            }
            headLineDescriptionCounter = 1;
            waternetLineDescriptionCounter = 1;
            WaterDataNameIndex = 1;
            for (var index = 0; index < waternetList.Count; index++)
            {
                var currWaternet = waternetList[index];
                if (currWaternet.HeadLineList.Count > 0)
                {
                    var headLines = new List<IGeometryObject>();
                    headLines.AddRange(currWaternet.HeadLineList);
                    geometryData.RenumberGeometryItems(headLines, "Head line", ref headLineDescriptionCounter, false);
                }
                if (currWaternet.WaternetLineList.Count > 0)
                {
                    var waternetLines = new List<IGeometryObject>();
                    waternetLines.AddRange(currWaternet.WaternetLineList);
                    geometryData.RenumberGeometryItems(waternetLines, "Waternet line", ref waternetLineDescriptionCounter, false);
                }
            }
        }

        /// <summary>
        /// aObjectType is cast to GeotechnicsType, so any other type of value throws. Enum values
        /// other than the three listed are ignored.
        /// </summary>
        public void CreateGeometryObject(List<Point3D> points, object aObjectType)
        {
            switch ((GeotechnicsType)aObjectType)
            {
                case GeotechnicsType.HeadLine:
                    CreateHeadLine(points);
                    break;
                case GeotechnicsType.WaternetLine:
                    CreateWaternetLine(points);
                    break;
                case GeotechnicsType.PhreaticLine:
                    CreatePhreaticLine(points);
                    break;
            }
        }

        /// <summary>
        /// Items that are not IGeometryObject are dropped before the rest go to HandleDelete as one
        /// list.
        /// </summary>
        public void DeleteGeometryObjects(List<object> aGeoDataObject)
        {
            var deleteObjects = new List<IGeometryObject>();
            foreach (var singleItem in aGeoDataObject)
            {
                if (singleItem is IGeometryObject)
                {
                    var tempObject = (IGeometryObject)singleItem;
                    deleteObjects.Add(tempObject);
                }
            }
            HandleDelete(deleteObjects);
        }

        public void DragDropEnd(object aGeoDataObject)
        {

        }

        public void OnDragging(object aSender)
        {
        }

        public void CreatingGeometryObject(ref object TopPoint, bool aIs2dPoint, bool aIsNearestToppoint)
        {
        }

        #endregion

        #region Properties

        /// <summary>
        /// This property and the two after it raise the named change pair only when the value
        /// actually differs.
        /// </summary>
        public string UseMSeepNetLocation
        {
            get => useMSeepNetLocation;
            set
            {
                if (value != useMSeepNetLocation)
                {
                    DataEventPublisher.BeforeChange(this, "UseMSeepNetLocation");
                    useMSeepNetLocation = value;
                    DataEventPublisher.AfterChange(this, "UseMSeepNetLocation");
                }
            }
        }
        public bool MakeNegativePressureZero
        {
            get => makeNegativePressureZero;
            set
            {
                if (value != makeNegativePressureZero)
                {
                    DataEventPublisher.BeforeChange(this, "MakeNegativePressureZero");
                    makeNegativePressureZero = value;
                    DataEventPublisher.AfterChange(this, "MakeNegativePressureZero");
                }
            }
        }

        /// <summary>
        /// Property showing whether headlines, design water level, decimateheight and exceeding frequency is used or not.
        /// </summary>
        [Label("Use water data")]
        public bool UseWaterData
        {
            get => useWaterData;
            set
            {
                if (value != useWaterData)
                {
                    DataEventPublisher.BeforeChange(this, "UseWaterData");
                    useWaterData = value;
                    DataEventPublisher.AfterChange(this, "UseWaterData");
                }
            }
        }

        /// <summary>
        /// The Minimum and Maximum attributes only declare the range from -1000 to 10000. This
        /// setter stores any value and raises its change pair even when the value is unchanged.
        /// </summary>
        [Unit(UnitType.Length)]
        [Maximum(10000, true, 0.000001)]
        [Minimum(-1000, true, 0.000001)]
        [PropertyOrder(4)]
        [Label("Design level")]
        [Category("ExternalWaterLevelCategory")]
        [Format("F3")]
        public double DesignLevel
        {
            get => designLevel;
            set
            {
                DataEventPublisher.BeforeChange(this, "DesignLevel");
                designLevel = value;
                DataEventPublisher.AfterChange(this, "DesignLevel");
            }
        }

        /// <summary>
        /// Declared range 0 to 1000000. As with DesignLevel, the setter neither enforces the range
        /// nor skips unchanged values.
        /// </summary>
        [Unit(UnitType.Length)]
        [Maximum(1000000, true, 0.000001)]
        [Minimum(0, true, 0.000001)]
        [PropertyOrder(5)]
        [Label("Decimate height")]
        [Category("ExternalWaterLevelCategory")]
        [Format("F3")]
        public double DecimateHeight
        {
            get => decimateHeight;
            set
            {
                DataEventPublisher.BeforeChange(this, "DecimateHeight");
                decimateHeight = value;
                DataEventPublisher.AfterChange(this, "DecimateHeight");
            }
        }

        [Unit(UnitType.None)]
        [PropertyOrder(4)]
        [Label("Exceeding frequency")]
        [Category("WaterDataCategory")]
        public ExeedingFrequency ExceedingFrequency
        {
            get => exceedingFrequency;
            set
            {
                if (exceedingFrequency != value)
                {
                    DataEventPublisher.BeforeChange(this, "ExceedingFrequency");
                    exceedingFrequency = value;
                    DataEventPublisher.AfterChange(this, "ExceedingFrequency");
                }
            }
        }

        [Browsable(false)]
        public bool IsExternalWaterLevelVisible { get; set; }

        /// <summary>
        /// Returns the backing list itself, so callers that add or remove through it change the
        /// model and trigger the add hook.
        /// </summary>
        public IList<Waternet> Waternets => waternetList;

        [XmlIgnore]
        public int CurrentFocusedIndex { get; set; }

        [XmlIgnore]
        public bool IsOnlyActiveWindow { get; set; }

        /// <summary>
        /// Another name for the waternet naming counter used by Create and UpdateCounters.
        /// </summary>
        [XmlIgnore]
        public long WaternetNameIndex
        {
            get => waternetDescriptionCounter;
            set => waternetDescriptionCounter = value;
        }

        [XmlIgnore]
        public long HeadLineDescriptionCounter
        {
            get => headLineDescriptionCounter;
            set => headLineDescriptionCounter = value;
        }

        [XmlIgnore]
        public long WaternetLineDescriptionCounter
        {
            get => waternetLineDescriptionCounter;
            set => waternetLineDescriptionCounter = value;
        }

        /// <summary>
        /// Null is ignored. Any other value, even the current one, raises the change pair, an
        /// IsCurrentWaternet change on every waternet, and a Name change on the new current
        /// phreatic line. The self-assignments in the drawing methods rely on this to refresh
        /// views.
        /// </summary>
        public Waternet CurrentWaternet
        {
            get => currentWaternet;
            set
            {
                if (value != null)
                {
                    DataEventPublisher.BeforeChange(this, "CurrentWaternet");
                    currentWaternet = value;
                    DataEventPublisher.AfterChange(this, "CurrentWaternet");
                    foreach (var waternet in waternetList)
                    {
                        DataEventPublisher.AfterChange(waternet, "IsCurrentWaternet");
                    }
                    if (currentWaternet.PhreaticLine != null)
                    {
                        DataEventPublisher.AfterChange(currentWaternet.PhreaticLine, "Name");
                    }
                }
            }
        }

        #endregion

        #region IVisibleEnabled
        /// <summary>
        /// The three water data properties are shown only while UseWaterData is set, and every
        /// other property is always shown.
        /// </summary>
        public bool IsVisible(string property)
        {
            switch (property)
            {
                case "DesignLevel":
                    return UseWaterData;
                case "DecimateHeight":
                    return UseWaterData;
                case "ExceedingFrequency":
                    return UseWaterData;
            }
            return true;
        }

        public bool IsEnabled(string property)
        {
            return true;
        }
        #endregion

        /// <summary>
        /// Per-waternet visibility used through IWaternetPropertyManager: only ExternalWaterLevel
        /// depends on UseWaterData.
        /// </summary>
        public bool IsVisible(Waternet waternet, string property)
        {
            switch (property)
            {
                case "ExternalWaterLevel":
                    return UseWaterData;
                default:
                    return true;
            }
        }

        public bool IsEnabled(Waternet waternet, string property)
        {
            return true;
        }

        #region Repair logic

        /// <summary>
        /// Applies the fix named by id to one subject. Any exception is caught and dropped, so the
        /// caller gets no report of a failed repair. For out-of-limits points, the first line found
        /// holding the point decides, and SetValueOfPoint moves its X or Z onto a limit.
        /// </summary>
        public void Repair(object subject, string property, string id)
        {
            try
            {
                if (id == "Outside geometry limits")
                {
                    if (subject.GetType() == typeof(GeometryPoint))
                    {
                        var tempGeometryPoint = (GeometryPoint)subject;
                        foreach (var waternet in Waternets)
                        {
                            if (waternet.PhreaticLine != null && waternet.PhreaticLine.Points.Contains(tempGeometryPoint))
                            {
                                if (property == "X")
                                {
                                    SetValueOfPoint(true, tempGeometryPoint);
                                    return;
                                }
                                if (property == "Z")
                                {
                                    SetValueOfPoint(false, tempGeometryPoint);
                                    return;
                                }
                            }
                        }
                        foreach (var waternet in Waternets)
                        {
                            foreach (var headLine in waternet.HeadLineList)
                            {
                                if (headLine.Points.Contains(tempGeometryPoint))
                                {
                                    if (property == "X")
                                    {
                                        SetValueOfPoint(true, tempGeometryPoint);
                                        return;
                                    }
                                    if (property == "Z")
                                    {
                                        SetValueOfPoint(false, tempGeometryPoint);
                                        return;
                                    }
                                }
                            }
                        }
                        foreach (var waternet in Waternets)
                        {
                            foreach (var waternetLine in waternet.WaternetLineList)
                            {
                                if (waternetLine.Points.Contains(tempGeometryPoint))
                                {
                                    if (property == "X")
                                    {
                                        SetValueOfPoint(true, tempGeometryPoint);
                                        return;
                                    }
                                    if (property == "Z")
                                    {
                                        SetValueOfPoint(false, tempGeometryPoint);
                                        return;
                                    }
                                }
                            }
                        }
                    }
                }
                else if (id == "Not increasing")
                {
                    // Copies the previous point's coordinate onto this one, which makes the pair
                    // equal rather than strictly increasing. Example: a previous X of 5 and this X
                    // of 4 give X = 5. Only phreatic and head lines are searched.
                    var tempGeometryPoint = (GeometryPoint)subject;
                    foreach (var waternet in Waternets)
                    {
                        if (waternet.PhreaticLine != null && waternet.PhreaticLine.Points.Contains(tempGeometryPoint))
                        {
                            var index = -1;
                            index = waternet.PhreaticLine.Points.IndexOf(tempGeometryPoint);
                            if (property == "X")
                            {
                                tempGeometryPoint.X = waternet.PhreaticLine.Points[index - 1].X;
                                return;
                            }
                            if (property == "Z")
                            {
                                tempGeometryPoint.Z = waternet.PhreaticLine.Points[index - 1].Z;
                                return;
                            }
                        }
                    }
                    foreach (var waternet in Waternets)
                    {
                        foreach (var headLine in waternet.HeadLineList)
                        {
                            if (headLine.Points.Contains(tempGeometryPoint))
                            {
                                var index = -1;
                                index = headLine.Points.IndexOf(tempGeometryPoint);
                                if (property == "X")
                                {
                                    tempGeometryPoint.X = headLine.Points[index - 1].X;
                                    return;
                                }
                                if (property == "Z")
                                {
                                    tempGeometryPoint.Z = headLine.Points[index - 1].Z;
                                    return;
                                }
                            }
                        }
                    }
                }
                else if (id == "Same Start and End GeometryPoint")
                {
                    // Duplicate points are repaired by deleting them through HandleDelete, which
                    // also drops a line left with one point or none.
                    if (subject is GeometryPoint)
                    {
                        var deleteList = new List<IGeometryObject>();
                        deleteList.Add((IGeometryObject)subject);
                        HandleDelete(deleteList);
                    }
                }
                else if (id == "Associated head line missing in current waternetline")
                {
                    // Links a waternet line with no head line to the current waternet's phreatic
                    // line, and does nothing when there is no phreatic line.
                    if (subject is WaternetLine)
                    {
                        if (currentWaternet.PhreaticLine != null)
                        {
                            ((WaternetLine)subject).HeadLine = currentWaternet.PhreaticLine;
                        }
                    }
                }
                else if (id == "Geometry Points missing in current waternetline")
                {
                    if (subject is WaternetLine)
                    {
                        if (((WaternetLine)subject).Points.Count < 1)
                        {
                            CreateWaternetLinePointsLeftAndRight((WaternetLine)subject);
                        }
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Gives the button text for each id Repair handles. The two waternet line ids get text
        /// only when the current waternet has a phreatic line, and an empty string means no repair
        /// is offered.
        /// </summary>
        public string GetRepairDescription(object subject, string property, string id)
        {
            if (id.Equals("Outside geometry limits"))
            {
                return "Move within geometry bounds";
            }

            if (id.Equals("Not increasing"))
            {
                return "Make X coordinates increasing";
            }

            if (id.Equals("Same Start and End GeometryPoint"))
            {
                return "Delete point";
            }

            if (id.Equals("Associated head line missing in current waternetline"))
            {
                if (currentWaternet.PhreaticLine != null)
                {
                    return "Associate with phreatic line";
                }
            }
            else if (id.Equals("Geometry Points missing in current waternetline"))
            {
                if (currentWaternet.PhreaticLine != null)
                {
                    return "Create two geometry points regarding waternetline";
                }
            }
            return "";
        }

        /// <summary>
        /// Adds two points one unit inside the left and right bounds, at 1 and 2 above the bottom.
        /// Example: Left 0, Right 100, Bottom -20 give (1, 0, -19) and (99, 0, -18). Because this
        /// is a waternet line, the ends are not pinned to the bounds. AddPointsToPointString also
        /// calls Create, which adds the line to the current waternet and gives it the next counter
        /// name.
        /// </summary>
        private void CreateWaternetLinePointsLeftAndRight(WaternetLine waternetLine)
        {
            var pointsList = new List<GeometryPoint>
            {
                new GeometryPoint
                {
                    X = (geometryData.Left + 1), Y = 0, Z = (geometryData.Bottom + 1),
                },
                new GeometryPoint
                {
                    X = (geometryData.Right - 1), Y = 0, Z = (geometryData.Bottom + 2),
                }
            };
            AddPointsToPointString(waternetLine, pointsList);
            DataEventPublisher.DataListModified(CurrentWaternet.WaternetLineList, new object[] { waternetLine });
        }
        
        #endregion
    }
}
