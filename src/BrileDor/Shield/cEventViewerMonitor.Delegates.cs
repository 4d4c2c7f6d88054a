using BrileDor.Shields;

namespace BrileDor.Shield
{
    /// <summary>
    /// The event delegate nested in cEventViewerMonitor (the application event log monitor that
    /// cShields starts): raised with the details of a crashed application. This part holds only
    /// the delegate; the class itself must be declared "public partial class cEventViewerMonitor".
    /// </summary>
    public partial class cEventViewerMonitor
    {
        public delegate void delApplicationEventFound(cApplicationEventLogDetail oApplicationEventLogDetail);
    }
}
