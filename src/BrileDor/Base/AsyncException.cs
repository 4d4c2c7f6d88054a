using System;

namespace BrileDor.Base
{
    /// <summary>
    /// Exception type MainScanner's background scan worker catches and logs
    /// (ProcessAsyncBackgroundWorker_DoWork); any other exception reaches RunWorkerCompleted as
    /// e.Error.
    /// </summary>
    public class AsyncException : Exception
    {
    }
}
