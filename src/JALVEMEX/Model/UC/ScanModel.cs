/*
 * Builds four section models for a scan screen: driver, malware, junk/privacy and registry. The
 * constructor calls one Init method per section, and each creates a new AppSectionModel and fills
 * its display fields. Each Init catches and logs its own exceptions, so a failure in one section
 * leaves that section null or partly filled while the rest are still built. ResetSections later
 * rewrites only the per-scan fields: count, count color, item text, status and running flag.
 * Heading, image, title, description and button text are left as they are. ScanModel raises no
 * change notification of its own.
 */
using System;
using JALVEMEX.Model.Common;

namespace JALVEMEX.Model.UC
{
    public class ScanModel
    {
        /// <summary>
        /// Assigned by InitDriverSection. It stays null only if the AppSectionModel constructor
        /// itself throws. A later failure leaves it assigned but partly filled.
        /// </summary>
        private AppSectionModel _oDriver;

        /// <summary>
        /// The four Init calls do not depend on one another. Because each catches its own
        /// exceptions, a failure in an early one does not stop the later ones from running.
        /// </summary>
        public ScanModel()
        {
            try
            {
                InitDriverSection();
                InitMalwareSection();
                InitJunkPrivacySection();
                InitRegistrySection();
            }
            catch (Exception ex)
            {
                BrileDor.Base.GlobalObjects.AppLogger.LogException(JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(0x2C402), ex);
            }
        }

        /// <summary>
        /// Public setters let callers swap in another section object. ResetSections always works on
        /// whichever object is current, and the swap is not announced to any view.
        /// </summary>
        public AppSectionModel oDriver
        {
            get
            {
                return this._oDriver;
            }
            set
            {
                this._oDriver = value;
            }
        }

        private AppSectionModel _oMalware;

        public AppSectionModel oMalware
        {
            get
            {
                return this._oMalware;
            }
            set
            {
                this._oMalware = value;
            }
        }

        private AppSectionModel _oJunkPrivacy;

        public AppSectionModel oJunkPrivacy
        {
            get
            {
                return this._oJunkPrivacy;
            }
            set
            {
                this._oJunkPrivacy = value;
            }
        }

        private AppSectionModel _oRegistry;

        public AppSectionModel oRegistry
        {
            get
            {
                return this._oRegistry;
            }
            set
            {
                this._oRegistry = value;
            }
        }

        /// <summary>
        /// Heading, ItemText, ScanStatus, Title, Desctiption and ButtonContent are resolved through
        /// StringLoader.GetString using a looked-up key. ResourceImage and ItemCount take the
        /// looked-up text directly, without StringLoader.
        /// </summary>
        private void InitDriverSection()
        {
            try
            {
                // The object is assigned first and filled afterwards. If a later line throws,
                // oDriver is still non-null but has only the fields set before the failure.
                this.oDriver = new AppSectionModel();
                this.oDriver.Heading = BrileDor.Base.StringLoader.GetString(JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(0x2B9B4));
                this.oDriver.ResourceImage = JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(0x2B9DC);
                this.oDriver.ItemCount = JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(0x958);
                // The color text depends on IsAppEsteemFlow at this moment and is converted to a
                // brush. If the flag changes later, the color only updates when ResetSections
                // recomputes it.
                this.oDriver.ItemCountColor = JALVEMEX.ViewModel.Utils.cUIConverters.ToSolidColorBrush(BrileDor.Base.GlobalObjects.IsAppEsteemFlow() ? JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(0x9256) : JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(0x9244));
                this.oDriver.ItemText = BrileDor.Base.StringLoader.GetString(JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(0x12ED8));
                this.oDriver.ScanStatus = BrileDor.Base.StringLoader.GetString(JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(0x12190));
                // Title, ScanStatus and ButtonContent use the same keys in all four sections.
                // Across the Init methods, only Heading, ResourceImage, ItemText and Desctiption
                // differ, plus ItemCount in the junk/privacy section.
                this.oDriver.Title = BrileDor.Base.StringLoader.GetString(JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(0x2B524));
                this.oDriver.Desctiption = BrileDor.Base.StringLoader.GetString(JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(0x2BA44));
                // The section starts with no scan running. ResetSections sets this flag back to
                // false again.
                this.oDriver.IsScanRunning = false;
                this.oDriver.ButtonContent = BrileDor.Base.StringLoader.GetString(JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(0x121DA));
            }
            catch (Exception ex)
            {
                BrileDor.Base.GlobalObjects.AppLogger.LogException(JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(0x2C430), ex);
            }
        }

        /// <summary>
        /// Has the same shape and field order as InitDriverSection. Only the heading, image, item
        /// text and description keys differ.
        /// </summary>
        private void InitMalwareSection()
        {
            try
            {
                // A failure after this line leaves oMalware assigned but partly filled, and it is
                // logged under this method's own message.
                this.oMalware = new AppSectionModel();
                this.oMalware.Heading = BrileDor.Base.StringLoader.GetString(JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(0x213EE));
                this.oMalware.ResourceImage = JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(0x2BAB8);
                this.oMalware.ItemCount = JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(0x958);
                this.oMalware.ItemCountColor = JALVEMEX.ViewModel.Utils.cUIConverters.ToSolidColorBrush(BrileDor.Base.GlobalObjects.IsAppEsteemFlow() ? JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(0x9256) : JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(0x9244));
                this.oMalware.ItemText = BrileDor.Base.StringLoader.GetString(JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(0x12E44));
                this.oMalware.ScanStatus = BrileDor.Base.StringLoader.GetString(JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(0x12190));
                this.oMalware.Title = BrileDor.Base.StringLoader.GetString(JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(0x2B524));
                this.oMalware.Desctiption = BrileDor.Base.StringLoader.GetString(JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(0x2BB20));
                this.oMalware.IsScanRunning = false;
                this.oMalware.ButtonContent = BrileDor.Base.StringLoader.GetString(JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(0x121DA));
            }
            catch (Exception ex)
            {
                BrileDor.Base.GlobalObjects.AppLogger.LogException(JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(0x2C46C), ex);
            }
        }

        /// <summary>
        /// Has the same shape as the other Init methods, with its own heading, image, item text and
        /// description keys.
        /// </summary>
        private void InitJunkPrivacySection()
        {
            try
            {
                this.oJunkPrivacy = new AppSectionModel();
                this.oJunkPrivacy.Heading = BrileDor.Base.StringLoader.GetString(JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(0x214D6));
                this.oJunkPrivacy.ResourceImage = JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(0x2BB98);
                // Unlike the other three sections, the initial count here comes from its own
                // lookup key.
                this.oJunkPrivacy.ItemCount = JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(0x95B);
                this.oJunkPrivacy.ItemCountColor = JALVEMEX.ViewModel.Utils.cUIConverters.ToSolidColorBrush(BrileDor.Base.GlobalObjects.IsAppEsteemFlow() ? JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(0x9256) : JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(0x9244));
                this.oJunkPrivacy.ItemText = BrileDor.Base.StringLoader.GetString(JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(0x1C4B0));
                this.oJunkPrivacy.ScanStatus = BrileDor.Base.StringLoader.GetString(JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(0x12190));
                this.oJunkPrivacy.Title = BrileDor.Base.StringLoader.GetString(JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(0x2B524));
                this.oJunkPrivacy.Desctiption = BrileDor.Base.StringLoader.GetString(JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(0x2BC0A));
                this.oJunkPrivacy.IsScanRunning = false;
                this.oJunkPrivacy.ButtonContent = BrileDor.Base.StringLoader.GetString(JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(0x121DA));
            }
            catch (Exception ex)
            {
                BrileDor.Base.GlobalObjects.AppLogger.LogException(JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(0x2C4AA), ex);
            }
        }

        /// <summary>
        /// This is the last section built. A failure here does not affect the three sections
        /// already set up.
        /// </summary>
        private void InitRegistrySection()
        {
            try
            {
                this.oRegistry = new AppSectionModel();
                this.oRegistry.Heading = BrileDor.Base.StringLoader.GetString(JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(0x2BC94));
                // This image key comes from a different range than the other sections' image keys,
                // but it is used the same way, as direct text.
                this.oRegistry.ResourceImage = JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(0xD4BC);
                this.oRegistry.ItemCount = JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(0x958);
                this.oRegistry.ItemCountColor = JALVEMEX.ViewModel.Utils.cUIConverters.ToSolidColorBrush(BrileDor.Base.GlobalObjects.IsAppEsteemFlow() ? JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(0x9256) : JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(0x9244));
                this.oRegistry.ItemText = BrileDor.Base.StringLoader.GetString(JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(0x12E90));
                this.oRegistry.ScanStatus = BrileDor.Base.StringLoader.GetString(JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(0x12190));
                this.oRegistry.Title = BrileDor.Base.StringLoader.GetString(JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(0x2B524));
                this.oRegistry.Desctiption = BrileDor.Base.StringLoader.GetString(JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(0x2BCCA));
                this.oRegistry.IsScanRunning = false;
                this.oRegistry.ButtonContent = BrileDor.Base.StringLoader.GetString(JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(0x121DA));
            }
            catch (Exception ex)
            {
                BrileDor.Base.GlobalObjects.AppLogger.LogException(JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(0x2C4F0), ex);
            }
        }

        /// <summary>
        /// Expects all four sections to be non-null. Everything runs in a single try, in the order
        /// driver, malware, junk/privacy, registry. If one section is null, the resulting exception
        /// is logged and every section after it keeps its old values. For example, a null oMalware
        /// means the driver section is reset but the other three are not.
        /// </summary>
        internal void ResetSections()
        {
            try
            {
                this.oDriver.ItemCount = JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(0x958);
                // The color is recomputed from the current IsAppEsteemFlow, so a reset picks up
                // any change in that flag since construction.
                this.oDriver.ItemCountColor = JALVEMEX.ViewModel.Utils.cUIConverters.ToSolidColorBrush(BrileDor.Base.GlobalObjects.IsAppEsteemFlow() ? JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(0x9256) : JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(0x9244));
                this.oDriver.ItemText = BrileDor.Base.StringLoader.GetString(JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(0x12ED8));
                this.oDriver.ScanStatus = BrileDor.Base.StringLoader.GetString(JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(0x12190));
                // Running flags are cleared section by section, so a reader between these steps
                // can briefly see some sections still marked as running.
                this.oDriver.IsScanRunning = false;
                this.oMalware.ItemCount = JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(0x958);
                this.oMalware.ItemCountColor = JALVEMEX.ViewModel.Utils.cUIConverters.ToSolidColorBrush(BrileDor.Base.GlobalObjects.IsAppEsteemFlow() ? JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(0x9256) : JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(0x9244));
                this.oMalware.ItemText = BrileDor.Base.StringLoader.GetString(JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(0x12E44));
                this.oMalware.ScanStatus = BrileDor.Base.StringLoader.GetString(JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(0x12190));
                this.oMalware.IsScanRunning = false;
                this.oJunkPrivacy.ItemCount = JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(0x958);
                this.oJunkPrivacy.ItemCountColor = JALVEMEX.ViewModel.Utils.cUIConverters.ToSolidColorBrush(BrileDor.Base.GlobalObjects.IsAppEsteemFlow() ? JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(0x9256) : JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(0x9244));
                this.oJunkPrivacy.ItemText = BrileDor.Base.StringLoader.GetString(JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(0x1C4B0));
                this.oJunkPrivacy.ScanStatus = BrileDor.Base.StringLoader.GetString(JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(0x12190));
                this.oJunkPrivacy.IsScanRunning = false;
                this.oRegistry.ItemCount = JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(0x958);
                this.oRegistry.ItemCountColor = JALVEMEX.ViewModel.Utils.cUIConverters.ToSolidColorBrush(BrileDor.Base.GlobalObjects.IsAppEsteemFlow() ? JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(0x9256) : JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(0x9244));
                this.oRegistry.ItemText = BrileDor.Base.StringLoader.GetString(JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(0x12E90));
                this.oRegistry.ScanStatus = BrileDor.Base.StringLoader.GetString(JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(0x12190));
                // Title, heading, image, description and button text are deliberately left
                // untouched. Only the per-scan fields above are rewritten.
                this.oRegistry.IsScanRunning = false;
            }
            catch (Exception ex)
            {
                BrileDor.Base.GlobalObjects.AppLogger.LogException(JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(0x2C530), ex);
            }
        }
    }
}
