using Quarovan.Standard;

namespace Quarovan.DSoilModel.Data.IO
{
    /// <summary>
    /// The transformer of a soil model project: the project shows and edits the values as stored (the
    /// means of the stochasts), so values pass unchanged both ways.
    /// </summary>
    public class DSoilModelTransformer : ITransformer
    {
        public virtual double GetTransformedValue(object owner, string property, double defaultValue)
        {
            return defaultValue;
        }

        public virtual double SetTransformedValue(object owner, string property, double transformedValue)
        {
            return transformedValue;
        }
    }

    /// <summary>
    /// The transformer used while a D-Serie stability input (.sti) file is read: the file holds the values
    /// as the project stores them, so they too are taken over unchanged.
    /// </summary>
    public class DSoilModelStiFileTransformer : DSoilModelTransformer
    {
    }
}
