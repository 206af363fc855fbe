using System;
using Quarovan.Authorization;

namespace Quarovan.Dam.Data.License
{
    /// <summary>
    /// The program's licence, checked out from the licence manager (DAuthClient) at the start
    /// and checked in at the end. Only a checkout the manager grants sets a licence type; when it
    /// refuses or fails, the type stays None and the message is kept.
    /// </summary>
    public static class DamLicense
    {
        private static DAuthClient client;
        private static string checkedOutFeature;

        public static DamLicenseType DamLicenseType { get; private set; } = DamLicenseType.None;

        /// <summary>
        /// Why no licence was granted; empty when one was.
        /// </summary>
        public static string LicenseMessage { get; private set; } = "";

        public static void CheckoutLicense(string feature, string version)
        {
            CheckinLicense();
            try
            {
                client = new DAuthClient(false, true);
                if (client.CheckOut(feature, version))
                {
                    checkedOutFeature = feature;
                    DamLicenseType = DamLicenseType.DAuth;
                    LicenseMessage = "";
                }
                else
                {
                    LicenseMessage = client.GetLastErrorMessage();
                }
            }
            catch (Exception exception)
            {
                // No licence manager (or no licence): the program runs without a licence.
                LicenseMessage = exception.Message;
            }
        }

        public static void CheckinLicense()
        {
            try
            {
                if (client != null && checkedOutFeature != null)
                {
                    client.CheckIn(checkedOutFeature);
                }
            }
            catch (Exception exception)
            {
                LicenseMessage = exception.Message;
            }
            finally
            {
                client?.Dispose();
                client = null;
                checkedOutFeature = null;
                DamLicenseType = DamLicenseType.None;
            }
        }
    }
}
