namespace Quarovan.Maps
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Quarovan.Standard.Language;


    /// <summary>
    /// Class for importing polygon attributes
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public class PolygonAttributeImporter<T> : IAttributeImporter<T>
    {
        /// <summary>
        /// Errors build up across Import calls and are never cleared, so a second run adds to the
        /// first.
        /// </summary>
        private readonly IList<Exception> errors;

        /// <summary>
        /// Initializes a new instance of the <see cref="PolygonAttributeImporter&lt;T&gt;"/> class.
        /// </summary>
        public PolygonAttributeImporter()
        {
            this.errors = new List<Exception>();
        }

        /// <summary>
        /// Gets or sets the function to get the X-coordinate.
        /// </summary>
        /// <value>
        /// The func.
        /// </value>
        public Func<T, double> XGetter { private get; set; }

        /// <summary>
        /// Gets or sets the function to get the Y-coordinate.
        /// </summary>
        /// <value>
        /// The func.
        /// </value>
        public Func<T, double> YGetter { private get; set; }

        /// <summary>
        /// Gets the errors.
        /// </summary>
        public IEnumerable<Exception> Errors
        {
            get
            {
                return errors;
            }
        }

        /// <summary>
        /// Gets or sets the name of the file.
        /// </summary>
        /// <value>
        /// The name of the file.
        /// </value>
        public string FileName { private get; set; }

        /// <summary>
        /// Gets or sets the attribute repository.
        /// </summary>
        /// <value>
        /// The attribute repository.
        /// </value>
        public IFeatureRepository AttributeRepository { private get; set; }

        /// <summary>
        /// Gets or sets the targets.
        /// </summary>
        /// <value>
        /// The targets.
        /// </value>
        public IEnumerable<T> Targets { private get; set; }

        /// <summary>
        /// Gets or sets the attribute mapping.
        /// </summary>
        public IEnumerable<AttributeMapping<T>> AttributeMappings { private get; set; }

        /// <summary>
        /// Adds the error.
        /// </summary>
        /// <param name="exception"></param>
        public void AddError(Exception exception)
        {
            errors.Add(exception);
        }

        /// <summary>
        /// Imports this instance.
        /// </summary>
        /// <exception cref="InvalidOperationException">Thrown when there are no targets set</exception>
        /// <exception cref="InvalidOperationException">Thrown when the repository is null</exception>
        /// <exception cref="InvalidOperationException">Thrown when there is no attribute repository loaded or if there are no attributes in the attribute repository</exception>
        /// <exception cref="InvalidOperationException">Thrown when there are no attributes set</exception>
        public void Import()
        {
            if (Targets == null)
            {
                throw new InvalidOperationException("No targets set");
            }

            if (AttributeRepository == null)
            {
                throw new InvalidOperationException("No repository set");
            }

            // This scans every feature's attribute names, and it fails fast before any target is
            // touched.
            if (!AttributeRepository.SupportedAttributes.Any())
            {
                throw new InvalidOperationException("The repository doesn't contain attributes");
            }

            if (AttributeMappings == null)
            {
                throw new InvalidOperationException("No attribute set");
            }

            // XGetter and YGetter are not checked, so a null getter throws here for the first
            // target.
            foreach (var target in Targets)
            {
                var x = XGetter(target);
                var y = YGetter(target);

                // ToList makes the covering query run once per target rather than once per count
                // check.
                var features = AttributeRepository.GetFeaturesCovering(x, y).ToList();

                // A failed target is recorded and skipped instead of thrown, so one bad point does
                // not stop the import.
                if (features.Count == 0)
                {
                    AddError(new FeatureCoverageException(
                            string.Format(LocalizationManager.GetTranslatedText(this, "NoMatchError"), 
                            target, 
                            this.FileName, 
                            x.ToString("F2"), 
                            y.ToString("F2"))));
                }
                else if (features.Count > 1)
                {
                    AddError(new FeatureCoverageException($"Multiple geometries found covering point ({x.ToString("F2")} {y.ToString("F2")})"));
                }
                else
                {
                    var feature = features[0];
                    foreach (var attribute in AttributeMappings)
                    {
                        var name = attribute.Name;

                        // Exists ignores case, so a mapping name only has to match the column name
                        // apart from letter case.
                        if (!feature.Attributes.Exists(name))
                        {
                            AddError(new AttributeMissingException(name));
                        }
                        else
                        {
                            // The value is passed as stored and may be null or of a type the
                            // action does not expect. Exceptions thrown by the action are not
                            // caught.
                            attribute.Action.Invoke(target, feature.Attributes[name]);
                        }
                    }
                }
            }
        }
    }
}
