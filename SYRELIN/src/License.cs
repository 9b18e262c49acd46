/*
 * Keeps the program's licensing limits in one lazily created, process-wide object, which is
 * registered with SingletonRegistry when first created. Callers fill it either with fixed defaults
 * through SetDefaults or from license terms through SetFeatures. When those terms have already
 * lapsed, the vehicle and text limits revert to the default values.
 */
using SYRELIN.Utilities;
using System;

namespace SYRELIN
{
    public class License : ISingleton, IDisposable
    {
        private static License s_instance;

        private License()
        {
        }
        public static License Instance
        {
            get
            {
                // The outer check skips locking once the instance exists; the inner check stops
                // two threads that both passed the outer check from each creating and registering
                // an instance.
                if (s_instance == null)
                {
                    lock (typeof(License))
                    {
                        if (s_instance == null)
                        {
                            s_instance = new License();
                            SingletonRegistry.Instance.Register(s_instance);
                        }
                    }
                }
                return s_instance;
            }
        }

        public void Release()
        {
            return;
        }

        ~License()
        {
            // Passes false, so Release runs only on explicit disposal, never from the finalizer.
            Dispose(false);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        private void Dispose(bool bExplicitDispose)
        {
            if (bExplicitDispose)
            {
                Release();
            }
        }
        #region Class Methods (2) 

        public void SetDefaults()
        {
            this.WhenExpires = DateTime.Now;
            this.HaveLicensedFeaturesExpired = false;
            this.EnableSmsTexting = false;
            this.MaximumDailyTextMessageLimit = 0;
            this.MaximumNumberOfManagedVehicles = 4;
        }
        public void SetFeatures(DateTime whenExpires, int maxVehicles, bool enableSms, int maxTextLimits)
        {
            this.WhenExpires = whenExpires;
            // Example: an expiry of yesterday sets this true, so the limits below become 4
            // vehicles and 0 texts whatever the arguments say.
            this.HaveLicensedFeaturesExpired = whenExpires < DateTime.Now;
            this.EnableSmsTexting = false;
            this.MaximumNumberOfManagedVehicles = this.HaveLicensedFeaturesExpired ? 4 : maxVehicles;
            this.MaximumDailyTextMessageLimit = this.HaveLicensedFeaturesExpired ? 0 : maxTextLimits;
        }
        #endregion Class Methods

        #region Class Properties (5) 

        public DateTime WhenExpires { get; private set; }
        public bool HaveLicensedFeaturesExpired { get; private set; }
        public int MaximumNumberOfManagedVehicles { get; private set; }
        public bool EnableSmsTexting { get; private set; }
        public int MaximumDailyTextMessageLimit { get; private set; }
        #endregion Class Properties
    }
}
