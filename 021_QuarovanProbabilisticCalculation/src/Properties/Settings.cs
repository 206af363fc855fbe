using System.Configuration;

namespace Quarovan.Probabilistic.Calculation.Properties
{
    /// <summary>
    /// User settings of the calculation part, kept between sessions in the user's configuration.
    /// </summary>
    internal sealed class Settings : ApplicationSettingsBase
    {
        public static Settings Default { get; } = (Settings)Synchronized(new Settings());

        /// <summary>
        /// Whether the stored settings are used.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("True")]
        public bool Enabled
        {
            get { return (bool)this[nameof(Enabled)]; }
            set { this[nameof(Enabled)] = value; }
        }

        /// <summary>
        /// The Python runner last chosen.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string Python
        {
            get { return (string)this[nameof(Python)]; }
            set { this[nameof(Python)] = value; }
        }
    }
}
