/*
 * Output record for one nail, identified by Key: its normal force, shear force and resisting
 * moment.
 */
namespace Quarovan.MacroStability.Data
{
    public class NailOutput
    {
        public int Key { get; set; }
        public double NormalForce { get; set; }
        public double ShearForce { get; set; }
        public double ResistingMoment { get; set; }
    }
}
