/*
 * Wraps the scenario's single calculation in a one-element array, labelled "Calculation1" and
 * pointing at the given settings id.
 */
using System;
using System.Collections.Generic;
using Components.Persistence.Stability.Version2.Data;

namespace Quarovan.StixFileWriter
{
    /// <summary>
    /// Creates the one calculation of the scenario, which refers to its calculation settings.
    /// </summary>
    internal class PersistableCalculationFactory
    {
        public IEnumerable<PersistableCalculation> Create(string calculationSettingsId, IdFactory idFactory)
        {
            if (idFactory == null)
            {
                throw new ArgumentNullException(nameof(idFactory));
            }

            return new[]
            {
                new PersistableCalculation
                {
                    // The id comes from the shared counter, so it differs from every other id that
                    // instance has handed out.
                    Id = idFactory.Create(),
                    Label = "Calculation1",
                    CalculationSettingsId = calculationSettingsId
                }
            };
        }
    }
}
