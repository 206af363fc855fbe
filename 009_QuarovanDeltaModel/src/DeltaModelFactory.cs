/*
 * Resolves or creates model objects by key for an importer and adds new ones to the matching
 * DeltaModel list. GetObject first asks GetExistingObject, which matches by soil profile name,
 * numeric id, string id, name or probability. On a miss, CreateItem builds the object and seeds
 * its key fields, and GetList picks the target list. Each list that gets a new item is recorded
 * once, with a BeforeChange event, so SendModifiedLists can later publish one DataListModified per
 * list. After loading, ProcessImportedItems applies the aquifer flags passed in through
 * SetAquiferDictionary, fills default soil colors and refreshes characteristic point heights,
 * while Abort empties the model lists.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Linq.Expressions;
using Quarovan.Geotechnics.GeotechnicalGeometry;
using Quarovan.Probabilistic;
using Quarovan.Standard;
using Quarovan.Standard.EventPublisher;
using Quarovan.Standard.IO;
using Quarovan.Standard.Language;
using Quarovan.Standard.Logging;
using Quarovan.Standard.Reflection;
using Quarovan.Geotechnics.SurfaceLines;
using Quarovan.Geotechnics.Soils;

namespace Quarovan.DeltaModel
{
    public class DeltaModelFactory : ITransactionDataFactory
    {
        /// <summary>
        /// Lists that have received at least one created item; membership keeps BeforeChange from
        /// being raised twice for the same list, and these are the lists SendModifiedLists reports.
        /// </summary>
        private readonly List<IList> modifiedLists = new List<IList>();

        public DeltaModelFactory(DeltaModel deltaModel)
        {
            this.deltaModel = deltaModel;
        }

        /// <summary>
        /// Replaces the model's soil-to-aquifer map; it takes effect only when ProcessImportedItems
        /// runs, so it has to be called before that.
        /// </summary>
        public void SetAquiferDictionary(Dictionary<Soil, bool> dict)
        {
            deltaModel.Soils.AquiferDictionary = dict;
        }

        /// <summary>
        /// Publishes one DataListModified per recorded list, pairing each BeforeChange raised in
        /// GetObject.
        /// </summary>
        public void SendModifiedLists()
        {
            foreach (var list in modifiedLists)
            {
                DataEventPublisher.DataListModified(list);
            }
        }

        #region Implementation of IDataFactory

        /// <summary>
        /// Returns the existing match for key when there is one; otherwise the new object is
        /// created and appended, so repeated calls with the same key give the same instance only
        /// for types GetExistingObject can match.
        /// </summary>
        public virtual object GetObject(string key, Type objectType, Enum subType)
        {
            var item = GetExistingObject(key, objectType, subType);
            
            if (item == null)
            {
                item = CreateItem(key, subType, objectType);

                var objectList = GetList(objectType, subType);
                // BeforeChange goes out before the first Add to a list, so listeners see the list
                // as it was before the import touched it.
                if (!modifiedLists.Contains(objectList))
                {
                    DataEventPublisher.BeforeChange(objectList);
                    modifiedLists.Add(objectList);
                }

                objectList.Add(item);
            }

            return item;
        }

        /// <summary>
        /// Looks up without creating. Soil profiles are found by name among the 1D profiles first,
        /// then the 2D ones, even with an empty key; for other types an empty or null key, or a
        /// type with none of the checked interfaces, gives null.
        /// </summary>
        public virtual object GetExistingObject(string key, Type objectType, Enum subType)
        {
            if (objectType == typeof(SoilProfile))
            {
                var soilProfile = deltaModel.SoilProfiles1D.FirstOrDefault(p => p.Name == key)
                    ?? (SoilProfile)deltaModel.SoilProfiles2D.FirstOrDefault(p => p.Name == key);

                return soilProfile;
            }

            var objectList = GetList(objectType, subType);

            if (!String.IsNullOrEmpty(key))
            {
                // The checks run in this order, so a type implementing several of these interfaces
                // is matched by the first one; ids compare as strings, so key "07" does not find
                // an item whose Id is 7.
                if (typeof (IIdentifier).IsAssignableFrom(objectType))
                {
                    var id = objectList.Cast<IIdentifier>().FirstOrDefault(item => item.Id.ToString().Equals(key));
                    return id;
                }

                if (typeof (IStringIdentifier).IsAssignableFrom(objectType))
                {
                    var id = objectList.Cast<IStringIdentifier>().FirstOrDefault(item => key.Equals(item.Id));
                    return id;
                }

                if (typeof (IName).IsAssignableFrom(objectType))
                {
                    var named = objectList.Cast<IName>().FirstOrDefault(item => key.Equals(item.Name));
                    return named;
                }

                if (objectType == typeof (ProbabilityDefinition))
                {
                    var named = objectList.Cast<ProbabilityDefinition>().FirstOrDefault(item => item.Probability.Equals(System.Convert.ToDouble(key)));
                    return named;
                }
            }

            return null;
        }

        /// <summary>
        /// Typed wrapper over GetObject; a result that is not a T comes back as default(T), which
        /// is null for reference types.
        /// </summary>
        public T GetObject<T>(string key, Enum subType)
        {
            var item = GetObject(key, typeof(T), subType);

            if (item is T)
            {
                return (T)item;
            }
            else
            {
                return default(T);
            }
        }

        public T GetExistingObject<T>(string key, Enum subType)
        {
            var item = GetExistingObject(key, typeof(T), subType);

            if (item is T)
            {
                return (T)item;
            }
            else
            {
                return default(T);
            }
        }

        /// <summary>
        /// Refuses a property on a DikeLocation whose path starts with its SurfaceLine member name,
        /// such as that name itself or a path beneath it, when that surface line is localized; such
        /// items log a translated warning and are skipped, and all other items are registered.
        /// </summary>
        public bool ShouldRegister(RegisteredItem registeredItem)
        {
            var dikeLocation = registeredItem.Subject as DikeLocation;
            if (dikeLocation != null && registeredItem.PropertyName.StartsWith(StaticReflection.GetMemberName<DikeLocation>(dikeLocation, cl => cl.SurfaceLine)))
            {
                var localizedGeometryPointString = dikeLocation.SurfaceLine;
                if (localizedGeometryPointString != null && localizedGeometryPointString.IsLocalized == true)
                {
                    LogManager.Add(new LogMessage(LogMessageType.Warning, registeredItem.Subject, string.Format(LocalizationManager.GetTranslatedText(typeof(DeltaModelFactory), "SurfacelinePropertyNotset_propertyname"), registeredItem.PropertyName)));
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Post-import pass: aquifer flags are pushed from soils to layers, soils whose color name
        /// is "ffffffff" get a color from DefaultSoilColor, and every schematized surface line
        /// recomputes its characteristic point heights.
        /// </summary>
        public virtual void ProcessImportedItems(ImporterProgressDelegate progress)
        {
            MapIsAquiferFromSoilToLayers();

            foreach (var soil in deltaModel.Soils.Soils)
            {
                if (soil.Color.Name == "ffffffff")
                {
                    soil.Color = DefaultSoilColor(soil.SoilType);
                }
            }
            
            foreach (var surfaceLine in deltaModel.SchematizedSurfaceLines)
            {
                surfaceLine.CharacteristicPoints.RefreshHeight();
            }
        }

        #endregion

        /// <summary>
        /// Builds the object through its public parameterless constructor, then seeds it from the
        /// key: an IIdentifier gets Convert.ToInt32(key), which throws on text such as "A1"; an
        /// IStringIdentifier gets the key as Id; an IName gets it as Name.
        /// </summary>
        protected virtual object CreateItem(string key, Enum subType, Type type)
        {
            var item = Activator.CreateInstance(type);

            if (item is IIdentifier)
            {
                ((IIdentifier) item).Id = System.Convert.ToInt32(key);
            }
            else if (item is IStringIdentifier)
            {
                ((IStringIdentifier) item).Id = key;
            }
            else if (item is IName)
            {
                ((IName) item).Name = key;
            }
            
            // Type-specific setup: a CharacteristicLine takes subType as its point type, so
            // subType must be a CharacteristicPointType value; a ProbabilityDefinition stores the
            // key as a double; a BlockRevetmentCrossSection is always bound to the first dike
            // line.
            if (item is CharacteristicLine)
            {
                ((CharacteristicLine) item).PointType = (CharacteristicPointType) subType;
            }
            else if (item is ProbabilityDefinition)
            {
                ((ProbabilityDefinition) item).Probability = System.Convert.ToDouble(key);
            }
            else if (item is BlockRevetmentCrossSection)
            {
                ((BlockRevetmentCrossSection) item).DikeLine = deltaModel.DikeLines.First();
            }
            else if (item is DikeCrossSection)
            {
                var cs = (DikeCrossSection) item;

                // An existing DikeLine is kept and only a missing one falls back to the first dike
                // line; First throws if the model has no dike lines.
                if (cs.DikeLine == null)
                {
                    cs.DikeLine = deltaModel.DikeLines.First();
                }
            }

            return item;
        }

        /// <summary>
        /// The base ignores subType and asks the model for the list by type; overrides can route
        /// subtypes to other lists.
        /// </summary>
        protected virtual IList GetList(Type type, Enum subType)
        {
            return deltaModel.GetListForType(type);
        }

        private void MapIsAquiferFromSoilToLayers()
        {
            // An empty map leaves all layer flags untouched; with entries, only layers whose soil
            // is a key change, and the rest keep their current IsAquifer value.
            if (deltaModel.Soils.AquiferDictionary.Count > 0)
            {
                foreach (var soilProfile1D in deltaModel.SoilProfiles1D)
                {
                    foreach (var soilLayer1D in soilProfile1D.Layers)
                    {
                        if (deltaModel.Soils.AquiferDictionary.ContainsKey(soilLayer1D.Soil))
                        {
                            soilLayer1D.IsAquifer = deltaModel.Soils.AquiferDictionary[soilLayer1D.Soil];
                        }
                    }
                }

                foreach (var soilProfile2D in deltaModel.SoilProfiles2D)
                {
                    foreach (var soilLayer2D in soilProfile2D.Surfaces)
                    {
                        if (deltaModel.Soils.AquiferDictionary.ContainsKey(soilLayer2D.Soil))
                        {
                            soilLayer2D.IsAquifer = deltaModel.Soils.AquiferDictionary[soilLayer2D.Soil];
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Soil types without a case here fall back to white.
        /// </summary>
        private static Color DefaultSoilColor(SoilType type)
        {
            switch (type)
            {
                case SoilType.Sand:
                    return Color.LightYellow;
                case SoilType.Clay:
                    return Color.LightGray;
                case SoilType.Peat:
                    return Color.Gray;
                case SoilType.Silt:
                    return Color.DarkKhaki;
                case SoilType.Fill:
                    return Color.SaddleBrown;
            }
            return Color.White;
        }

        /// <summary>
        /// Start and Commit do nothing here; only Abort acts, by emptying the model lists through
        /// ClearAllLists.
        /// </summary>
        public virtual void Start()
        {
        }

        public virtual void Commit()
        {
        }

        public virtual void Abort()
        {
            ClearAllLists();
        }

        protected virtual void ClearAllLists()
        {
            deltaModel.ClearAllLists();
        }

        private readonly DeltaModel deltaModel;
    }
}
