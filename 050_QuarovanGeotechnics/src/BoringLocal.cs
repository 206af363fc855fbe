/*
 * Pairs a Boring with local X and Z coordinates and raises no notifications.
 */
namespace Quarovan.Geotechnics
{
    public class BoringLocal
    {
        public Boring Boring { get; set; }

        public double Xlocal { get; set; }
        public double Zlocal { get; set; }
    }
}
