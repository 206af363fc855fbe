/*
 * Mass transport units: one member, kg_per_s, with the old name kgs.
 */
using Quarovan.Standard.Attributes;

namespace Quarovan.Standard.Units;

public enum MassTransportUnit
{
    [Label("kg/s")]
    [XmlOldName("kgs")]
    kg_per_s
}
