/*
 * Controls the PLC through Begin/End pairs in the .NET asynchronous programming model. Each Begin
 * call takes a callback and state and returns an IAsyncResult, which is passed to the matching End
 * call to complete the operation and surface its result. The operations cover cold, warm and hot
 * start, reset, stop, boot project activation and deletion, and retain variable initialization.
 */
using System;
using System.IO;
using Syritia.Components;

namespace Syritia.Online.Services
{
    public interface IPlcControlService
    {
        IAsyncResult BeginColdStart(AsyncCallback callback, object state);

        void EndColdStart(IAsyncResult asyncResult);

        IAsyncResult BeginWarmStart(AsyncCallback callback, object state);

        void EndWarmStart(IAsyncResult asyncResult);

        IAsyncResult BeginHotStart(AsyncCallback callback, object state);

        void EndHotStart(IAsyncResult asyncResult);

        IAsyncResult BeginReset(AsyncCallback callback, object state);

        void EndReset(IAsyncResult asyncResult);

        IAsyncResult BeginStop(AsyncCallback callback, object state);

        void EndStop(IAsyncResult asyncResult);

        /// <summary>
        /// Download reads a local Stream into the path named by destination, and Upload reads the
        /// path named by source into a Stream; both report through IProgress and finish with a
        /// FileError.
        /// </summary>
        IAsyncResult BeginDownload(
            Stream source,
            string destination,
            IProgress progress,
            AsyncCallback callback,
            object state);

        FileError EndDownload(IAsyncResult asyncResult);

        IAsyncResult BeginUpload(
            string source,
            Stream destination,
            IProgress progress,
            AsyncCallback callback,
            object state);

        FileError EndUpload(IAsyncResult asyncResult);

        DeviceState DeviceState { get; }

        IAsyncResult BeginActivateBootProject(AsyncCallback callback, object state);

        void EndActivateBootProject(IAsyncResult asyncResult);

        IAsyncResult BeginDeleteBootProject(AsyncCallback callback, object state);

        void EndDeleteBootProject(IAsyncResult asyncResult);

        IAsyncResult BeginInitRetainVariables(AsyncCallback callback, object state);

        void EndInitRetainVariables(IAsyncResult asyncResult);
    }
}
