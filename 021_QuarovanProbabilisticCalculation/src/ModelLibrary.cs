/*
 * Registry of models keyed by their Name. The first model registered under a name is kept, and
 * later ones with the same name are ignored without notice.
 */
using System.Collections.Generic;

namespace Quarovan.Probabilistic.Calculation
{
    public class ModelLibrary
    {
        #region Members

        private readonly Dictionary<string, IModel> models = new Dictionary<string, IModel>();

        #endregion

        #region Properties

        public IEnumerable<string> Models => models.Keys;

        #endregion

        #region Methods

        public void RegisterModel(params IProbabilisticModel[] newModels)
        {
            foreach (var addingModel in newModels)
            {
                if (!models.ContainsKey(addingModel.Name))
                {
                    // Each registered model must also implement IModel, or this cast throws.
                    models[addingModel.Name] = (IModel) addingModel;
                }
            }
        }

        public bool Contains(string key)
        {
            return models.ContainsKey(key);
        }

        public IModel GetModel(string key)
        {
            // An unregistered key throws KeyNotFoundException, so call Contains first when the key
            // may be absent.
            return models[key];
        }

        #endregion
    }
}
