/*
 * Holds the current waternet, typed only as object, and the visibility and label toggles for head,
 * phreatic and waternet lines.
 */
namespace Quarovan.Geometry.Forms
{
    public interface IWaternetViewSettings
    {
        object CurrentWaternet { get; set; }

        bool AreHeadlinesVisible { get; set; }
        bool ArePhreaticlinesVisible { get; set; }
        bool AreWaternetlinesVisible { get; set; }

        bool AreHeadlinesLablesVisible { get; set; }
        bool ArePhreaticlinesLablesVisible { get; set; }
        bool AreWaternetlinesLablesVisible { get; set; }
    }
}
