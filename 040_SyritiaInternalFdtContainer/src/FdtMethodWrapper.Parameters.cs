/*
 * Wraps the container's calls into a DTM's online-parameter, parameter and channel interfaces.
 * Each full wrapper checks its proxy argument, writes a verbose trace, asks the proxy's
 * StateMachine whether the call is allowed, casts EncapsulatedObject to the matching Jigfdt.Fdt100
 * interface and invokes it. Failure is reported only through the return value, false or
 * string.Empty. Argument errors and, in most wrappers, a missing interface go to an outer
 * ArgumentNullException handler, while exceptions from the DTM call are logged by an inner handler
 * whose finally adds a Failed entry. Channel wrappers come in FdtChannelProxy and
 * ProcessChannelProxy sets, and the short overloads delegate to the full ones.
 */
using System;
using System.Diagnostics;
using System.Resources;
using System.Windows.Forms;
using Syritia.Fdt.Container;
using System.Runtime.InteropServices;

namespace Syritia.Internal.Fdt.Container
{
  /// <summary>
  /// Provides wrapper functions for direct method calls from the container to the DTM.
  /// </summary>
  public static partial class FdtMethodWrapper
  {

    /// <summary>
    /// Canceles the current active method call
    /// </summary>
    /// <param name="dtmProxy"></param>
    /// <param name="invokeId"></param>
    /// <returns></returns>
    public static bool DtmOnlineParameterCancelAction(DtmProxy dtmProxy, string invokeId)
    {
      // False is the default, so every early exit, refused state or caught exception returns
      // false; only a true reply from CancelAction changes it.
      bool result = false;

      try
      {

        // These throws land in the outer catch at the end of the method, so a null proxy or a null
        // or empty invokeId is only logged and false is returned; the DTM is not reached.
        if (dtmProxy == null)
        {
          throw new ArgumentNullException("dtmProxy");
        }
        if (string.IsNullOrEmpty(invokeId))
        {
          throw new ArgumentNullException("invokeId");
        }

        // The trace is written before the state check, so the invoke id is recorded even when the
        // state machine then refuses the call.
        TraceWrapper.WriteMessageToLogDebug(traceSource, dtmProxy.ResourceManager, "FdtMethodWrapper.DtmOnlineParameterCancelAction", dtmProxy.Name, "Placeholder.InvokeId", invokeId, TraceEventType.Verbose);

        // Cancellation is admitted under the dtmOnlineParameterDownloadRequest entry, so the
        // states that allow a download request also decide whether a cancel is passed on.
        if (dtmProxy.StateMachine.CanExecuteMethod(FdtMethod.dtmOnlineParameterDownloadRequest))
        {
          // The as-cast yields null instead of throwing when the wrapped object lacks
          // IDtmOnlineParameter. The throw below sits outside the inner try, so it reaches the
          // outer ArgumentNullException handler rather than the DTM-exception handler.
          Jigfdt.Fdt100.IDtmOnlineParameter dtmOnlineParameter = dtmProxy.EncapsulatedObject as Jigfdt.Fdt100.IDtmOnlineParameter;
          if (dtmOnlineParameter == null)
          {
            throw new ArgumentNullException("dtmOnlineParameter");
          }

          try
          {
            //Call the function here in the DTM
            Debug.WriteLine("Cancel Called - InvokeId: " + invokeId.ToString());
            // The DTM's own boolean reply becomes the result; if CancelAction throws, the catch
            // logs the exception message and forces false.
            result = dtmOnlineParameter.CancelAction(invokeId);
          }
          catch (Exception ex)
          {
            TraceWrapper.WriteMessageToLog(traceSource, dtmProxy.ResourceManager, "Error.DtmOnlineParameterDtmOnlineParameterCancelAction.DtmThrowException", ex.Message, TraceEventType.Error);
            result = false;
          }
          finally
          {
            // The finally runs after the catch too, so a throwing DTM yields two entries, the
            // exception message and then Failed, while a DTM that just returns false yields only
            // Failed.
            if (!result)
            {
              TraceWrapper.WriteMessageToLog(traceSource, dtmProxy.ResourceManager, "Error.DtmOnlineParameterDtmOnlineParameterCancelAction.Failed", TraceEventType.Error);
            }
          }
        }
        else
        {
          // The refusal is logged with the current DtmState text so the blocking state is visible;
          // result stays false.
          TraceWrapper.WriteMessageToLog(traceSource, dtmProxy.ResourceManager, "Error.DtmOnlineParameterDtmOnlineParameterCancelAction.FailedBecausOfWrongState", dtmProxy.StateMachine.DtmState.ToString(), TraceEventType.Error);
        }
      }
      catch (ArgumentNullException ex)
      {
        // dtmProxy may itself be the null argument when this handler runs, so no resource manager
        // is taken from it and null is passed instead.
        TraceWrapper.WriteMessageToLog(traceSource, null, "ArgumentNullException.DtmOnlineParameterDtmOnlineParameterCancelAction", ex.Message, TraceEventType.Error);
      }
      return result;
    }


    /// <summary>
    /// DownloadRequest
    /// </summary>
    /// <param name="dtmProxy"></param>
    /// <param name="invokeId"></param>
    /// <param name="parameterPath"></param>
    /// <returns></returns>
    public static bool DtmOnlineParameterDownloadRequest(DtmProxy dtmProxy, string invokeId, string parameterPath)
    {
      // False unless DownloadRequest itself returns true and nothing after it in the inner try
      // throws.
      bool result = false;

      try
      {
        // Unlike the cancel wrapper, a parameter path is required as well; null and empty strings
        // are rejected alike, before any trace is written.
        if (dtmProxy == null)
        {
          throw new ArgumentNullException("dtmProxy");
        }
        if (string.IsNullOrEmpty(invokeId))
        {
          throw new ArgumentNullException("invokeId");
        }
        if (string.IsNullOrEmpty(parameterPath))
        {
          throw new ArgumentNullException("parameterPath");
        }

        TraceWrapper.WriteMessageToLog(traceSource, dtmProxy.ResourceManager, "FdtMethodWrapper.DtmOnlineParameterDownloadRequest", dtmProxy.Name, "Placeholder.InvokeId", invokeId, "Placeholder.ParameterPath", parameterPath, TraceEventType.Verbose);

        // Admission uses the dtmOnlineParameterDownloadRequest entry of the proxy's state machine.
        if (dtmProxy.StateMachine.CanExecuteMethod(FdtMethod.dtmOnlineParameterDownloadRequest))
        {
          Jigfdt.Fdt100.IDtmOnlineParameter dtmOnlineParameter = dtmProxy.EncapsulatedObject as Jigfdt.Fdt100.IDtmOnlineParameter;
          // Here a DTM without IDtmOnlineParameter is not treated as an argument error: an
          // information entry is written and false is returned at once, so neither the inner catch
          // nor the Failed entry in the finally is involved.
          if (dtmOnlineParameter == null)
          {
            TraceWrapper.WriteMessageToLogDebug(traceSource, dtmProxy.ResourceManager, "Information.DtmOnlineParameterNotSupported DTM: ",dtmProxy.Name, TraceEventType.Information);

            return false;
          }

          try
          {
            // The reply is stored before the wait, so an exception raised by the wait or by
            // Application.DoEvents is also caught below and turns an accepted request into false.
            result = dtmOnlineParameter.DownloadRequest(invokeId, parameterPath);
            IntPtr timerHandle = new IntPtr(System.Threading.Thread.CurrentThread.ManagedThreadId);
            IntPtr[] handles = { timerHandle };
            // Waits at most 1000 ms for posted messages whether or not the DTM accepted the request. With
            // one handle, a return of 1 means the wait ended because messages are queued, and only then are
            // they pumped.
            int waitResult = NativeMethods.MsgWaitForMultipleObjectsEx(1, handles, 1000, NativeMethods.QS_ALLPOSTMESSAGE, NativeMethods.MWMO_INPUTAVAILABLE);
            // Application.DoEvents processes the messages currently queued for this thread, so any
            // handlers they trigger run inside this call, before the result is returned to the
            // caller.
            if (waitResult == 1) Application.DoEvents();
          }
          catch (Exception ex)
          {
            TraceWrapper.WriteMessageToLog(traceSource, dtmProxy.ResourceManager, "Error.DtmOnlineParameterDownloadRequest.DtmThrowException", ex.Message, TraceEventType.Error);
            result = false;
          }
          finally
          {
            // Logged for a false reply from the DTM as well as for an exception in the request,
            // the wait or the pump.
            if (!result)
            {
              TraceWrapper.WriteMessageToLog(traceSource, dtmProxy.ResourceManager, "Error.DtmOnlineParameterDownloadRequest.Failed", TraceEventType.Error);
            }
          }
        }
        else
        {
          // Result stays false; the log carries the DtmState that blocked the request.
          TraceWrapper.WriteMessageToLog(traceSource, dtmProxy.ResourceManager, "Error.DtmOnlineParameterDownloadRequest.FailedBecausOfWrongState", dtmProxy.StateMachine.DtmState.ToString(), TraceEventType.Error);
        }
      }
      catch (ArgumentNullException ex)
      {
        // Reached for a null proxy, a null or empty invokeId or parameterPath; the call returns
        // false.
        TraceWrapper.WriteMessageToLog(traceSource, null, "ArgumentNullException.DtmOnlineParameterDownloadRequest", ex.Message, TraceEventType.Error);
      }
      return result;
    }

    /// <summary>
    /// UploadRequest
    /// </summary>
    /// <param name="dtmProxy"></param>
    /// <param name="invokeId"></param>
    /// <param name="parameterPath"></param>
    /// <returns></returns>
    public static bool DtmOnlineParameterUploadRequest(DtmProxy dtmProxy, string invokeId, string parameterPath)
    {
      // False unless UploadRequest returns true and the wait and pump that follow it complete
      // without throwing.
      bool result = false;

      try
      {
        // Same argument rules as the download wrapper: the proxy, the invoke id and the parameter
        // path are all required, and empty counts as missing.
        if (dtmProxy == null)
        {
          throw new ArgumentNullException("dtmProxy");
        }
        if (string.IsNullOrEmpty(invokeId))
        {
          throw new ArgumentNullException("invokeId");
        }
        if (string.IsNullOrEmpty(parameterPath))
        {
          throw new ArgumentNullException("parameterPath");
        }

        TraceWrapper.WriteMessageToLog(traceSource, dtmProxy.ResourceManager, "FdtMethodWrapper.DtmOnlineParameterUploadRequest", dtmProxy.Name, "Placeholder.InvokeId", invokeId, "Placeholder.ParameterPath", parameterPath, TraceEventType.Verbose);

        // Gated on the dtmOnlineParameterDownloadRequest entry, the same one the download wrapper
        // uses, so uploads and downloads are admitted in exactly the same states.
        if (dtmProxy.StateMachine.CanExecuteMethod(FdtMethod.dtmOnlineParameterDownloadRequest))
        {
          Jigfdt.Fdt100.IDtmOnlineParameter dtmOnlineParameter = dtmProxy.EncapsulatedObject as Jigfdt.Fdt100.IDtmOnlineParameter;
          // A DTM without IDtmOnlineParameter gets an information entry and a plain false, as in
          // the download wrapper, not an ArgumentNullException.
          if (dtmOnlineParameter == null)
          {
            TraceWrapper.WriteMessageToLogDebug(traceSource, dtmProxy.ResourceManager, "Information.DtmOnlineParameterNotSupported DTM: ", dtmProxy.Name, TraceEventType.Information);

            return false;
          }
          try
          {
            // Mirrors the download path: the reply is stored first, then the same bounded message
            // wait and conditional pump follow, and a failure in any of the three is caught below
            // and reported as false.
            result = dtmOnlineParameter.UploadRequest(invokeId, parameterPath);
            IntPtr timerHandle = new IntPtr(System.Threading.Thread.CurrentThread.ManagedThreadId);
            IntPtr[] handles = { timerHandle };
            int waitResult = NativeMethods.MsgWaitForMultipleObjectsEx(1, handles, 1000, NativeMethods.QS_ALLPOSTMESSAGE, NativeMethods.MWMO_INPUTAVAILABLE);
            // DoEvents runs only when the wait reports queued posted messages; after a timeout the
            // method returns without pumping.
            if (waitResult == 1) Application.DoEvents();
          }
          catch (Exception ex)
          {
            TraceWrapper.WriteMessageToLog(traceSource, dtmProxy.ResourceManager, "Error.DtmOnlineParameterUploadRequest.DtmThrowException", ex.Message, TraceEventType.Error);
            result = false;
          }
          finally
          {
            if (!result)
            {
              TraceWrapper.WriteMessageToLog(traceSource, dtmProxy.ResourceManager, "Error.DtmOnlineParameterUploadRequest.Failed", TraceEventType.Error);
            }
          }
        }
        else
        {
          // The refusal names the current DtmState; no DTM call is made and false is returned.
          TraceWrapper.WriteMessageToLog(traceSource, dtmProxy.ResourceManager, "Error.DtmOnlineParameterUploadRequest.FailedBecausOfWrongState", dtmProxy.StateMachine.DtmState.ToString(), TraceEventType.Error);
        }
      }
      catch (ArgumentNullException ex)
      {
        TraceWrapper.WriteMessageToLog(traceSource, null, "ArgumentNullException.DtmOnlineParameterUploadRequest", ex.Message, TraceEventType.Error);
      }
      return result;
    }


    /// <summary>
    /// dtmParameterGetParameters
    /// </summary>
    /// <param name="dtmProxy"></param>
    /// <param name="parameterPath"></param>
    /// <returns></returns>
    public static string DtmParameterGetParameters(DtmProxy dtmProxy, string parameterPath)
    {
      // string.Empty is the failure value; a refused state, an argument error and a caught
      // exception all return it, and so does a DTM that answers with an empty document.
      string result = string.Empty;
      try
      {
        if (dtmProxy == null)
        {
          throw new ArgumentNullException("dtmProxy");
        }
        // An empty path is rejected like null, so the DTM always receives a non-empty
        // parameterPath.
        if (String.IsNullOrEmpty(parameterPath))
        {
          throw new ArgumentNullException("parameterPath");
        }

        TraceWrapper.WriteMessageToLogDebug(traceSource, dtmProxy.ResourceManager, "FdtMethodWrapper.DtmParameterGetParameters", dtmProxy.Name, "Placeholder.ParameterPath", parameterPath, TraceEventType.Verbose);

        // Admission uses the dtmParameterGetParameters entry of the proxy's state machine.
        if (dtmProxy.StateMachine.CanExecuteMethod(FdtMethod.dtmParameterGetParameters))
        {
          // A DTM that does not implement IDtmParameter makes the cast return null; the throw
          // below goes to the outer handler, which logs without a resource manager and returns
          // string.Empty.
          Jigfdt.Fdt100.IDtmParameter dtmParameter = dtmProxy.EncapsulatedObject as Jigfdt.Fdt100.IDtmParameter;
          if (dtmParameter == null)
          {
            throw new ArgumentNullException("dtmParameter");
          }

          try
          {
            // The DTM's XML text is returned as it comes; a null reply is passed back as null,
            // although the finally below logs it as a failure.
            result = dtmParameter.GetParameters(parameterPath);
          }
          catch (Exception ex)
          {
            TraceWrapper.WriteMessageToLog(traceSource, dtmProxy.ResourceManager, "Error.DtmParameterGetParameters.DtmThrowException", ex.Message, TraceEventType.Error);
            result = string.Empty;
          }
          finally
          {
            // Null and empty both count as failure here, so an exception (result reset to empty)
            // and an empty or null reply produce the same Failed entry.
            if (string.IsNullOrEmpty(result))
            {
              TraceWrapper.WriteMessageToLog(traceSource, dtmProxy.ResourceManager, "Error.DtmParameterGetParameters.Failed", TraceEventType.Error);
            }
          }
        }
        else
        {
          // No DTM call is made in a refused state; the empty default is returned.
          TraceWrapper.WriteMessageToLog(traceSource, dtmProxy.ResourceManager, "Error.IDtmParameter.GetParameters.FailedBecausOfWrongState", dtmProxy.StateMachine.DtmState.ToString(), TraceEventType.Error);
        }
      }
      catch (ArgumentNullException ex)
      {
        TraceWrapper.WriteMessageToLog(traceSource, null, "ArgumentNullException.DtmParameterGetParameters", ex.Message, TraceEventType.Error);
      }
      return result;
    }


    /// <summary>
    /// dtmParameterSetParameters
    /// </summary>
    /// <param name="dtmProxy"></param>
    /// <param name="parameterPath"></param>
    /// <param name="fdtXmlDocument"></param>
    /// <returns></returns>
    public static bool DtmParameterSetParameters(DtmProxy dtmProxy, string parameterPath, string fdtXmlDocument)
    {
      // False unless SetParameters returns true.
      bool result = false;
      try
      {
        if (dtmProxy == null)
        {
          throw new ArgumentNullException("dtmProxy");
        }
        if (string.IsNullOrEmpty(parameterPath))
        {
          throw new ArgumentNullException("parameterPath");
        }
        // All three inputs are required; an empty XML document is refused here before the DTM sees
        // it.
        if (string.IsNullOrEmpty(fdtXmlDocument))
        {
          throw new ArgumentNullException("fdtXmlDocument");
        }

        TraceWrapper.WriteMessageToLog(traceSource, dtmProxy.ResourceManager, "FdtMethodWrapper.DtmParameterSetParameters", dtmProxy.Name, "Placeholder.ParameterPath", parameterPath, "Placeholder.FdtXmlDocument", fdtXmlDocument, TraceEventType.Verbose);

        // Admission uses the dtmParameterGetParameters entry, so parameters can be written in
        // exactly the states where they can be read.
        if (dtmProxy.StateMachine.CanExecuteMethod(FdtMethod.dtmParameterGetParameters))
        {
          // A DTM without IDtmParameter ends in the outer ArgumentNullException handler, so false
          // is returned with only that entry logged.
          Jigfdt.Fdt100.IDtmParameter iDtmParameter = dtmProxy.EncapsulatedObject as Jigfdt.Fdt100.IDtmParameter;
          if (iDtmParameter == null)
          {
            throw new ArgumentNullException("iDtmParameter");
          }

          try
          {
            // The DTM's boolean reply is returned directly; true means it accepted the document
            // for parameterPath.
            result = iDtmParameter.SetParameters(parameterPath, fdtXmlDocument);
          }
          catch (Exception ex)
          {
            // The exception message goes through WriteMessageToLogDebug, while the Failed entry in
            // the finally below always uses WriteMessageToLog.
            TraceWrapper.WriteMessageToLogDebug(traceSource, dtmProxy.ResourceManager, "Error.DtmParameterSetParameters.DtmThrowException", ex.Message, TraceEventType.Error);
            result = false;
          }
          finally
          {
            if (!result)
            {
              TraceWrapper.WriteMessageToLog(traceSource, dtmProxy.ResourceManager, "Error.DtmParameterSetParameters.Failed", TraceEventType.Error);
            }
          }
        }
        else
        {
          // The blocking DtmState is logged and false is returned.
          TraceWrapper.WriteMessageToLog(traceSource, dtmProxy.ResourceManager, "Error.IDtmParameter.SetParameters.FailedBecausOfWrongState", dtmProxy.StateMachine.DtmState.ToString(), TraceEventType.Error);
        }
      }
      catch (ArgumentNullException ex)
      {
        TraceWrapper.WriteMessageToLog(traceSource, null, "ArgumentNullException.DtmParameterSetParameters", ex.Message, TraceEventType.Error);
      }
      return result;
    }


    /// <summary>
    /// fdtChannelGetChannelParameters
    /// </summary>
    /// <param name="fdtChannelProxy"></param>
    /// <param name="parameterPath"></param>
    /// <param name="protocolId"></param>
    /// <returns></returns>
    public static string FdtChannelGetChannelParameters(FdtChannelProxy fdtChannelProxy, string parameterPath, string protocolId)
    {
      // string.Empty is returned for every failure path, including a refused state and a caught
      // exception.
      string result = string.Empty;

      try
      {
        // Only the proxy is required; parameterPath and protocolId may be null or empty and get
        // defaults inside the inner try.
        if (fdtChannelProxy == null)
        {
          throw new ArgumentNullException("fdtChannelProxy");
        }

        // Traced before the defaults are applied, so the log shows the values exactly as the
        // caller passed them, including null.
        TraceWrapper.WriteMessageToLog(traceSource, fdtChannelProxy.ResourceManager, "FdtMethodWrapper.FdtChannelGetChannelParameters", fdtChannelProxy.Name, "Placeholder.ParameterPath", parameterPath, "Placeholder.ProtocolId", protocolId, TraceEventType.Verbose);

        // Each channel wrapper in this file, readers included, is admitted under the
        // fdtChannelSetChannelParameters entry of the state machine.
        if (fdtChannelProxy.StateMachine.CanExecuteMethod(FdtMethod.fdtChannelSetChannelParameters))
        {
          // If the wrapped object does not implement IFdtChannel, the cast gives null and the
          // throw below ends in the outer handler with string.Empty returned.
          Jigfdt.Fdt100.IFdtChannel fdtChannel = fdtChannelProxy.EncapsulatedObject as Jigfdt.Fdt100.IFdtChannel;
          if (fdtChannel == null)
          {
            throw new ArgumentNullException("fdtChannel");
          }

          try
          {
            // Optional parameters are set to defaults if empty
            if (String.IsNullOrEmpty(parameterPath))
            {
              // For an FdtChannelProxy the default path is the literal "FDT"; the
              // ProcessChannelProxy overloads ask the channel for its own path instead.
              parameterPath = "FDT";
            }
            if (String.IsNullOrEmpty(protocolId))
            {
              // Takes the first entry of busCategories. If that list is empty the indexer throws
              // inside this try, so the call ends in the catch below, logs the exception message
              // and returns string.Empty.
              protocolId = fdtChannelProxy.busCategories[0].BusCategoryValue.ToString();
            }
            // Example: called with null and "", the channel receives ("FDT",
            // busCategories[0].BusCategoryValue.ToString()).
            result = fdtChannel.GetChannelParameters(parameterPath, protocolId);
          }
          catch (Exception ex)
          {
            TraceWrapper.WriteMessageToLogDebug(traceSource, fdtChannelProxy.ResourceManager, "Error.FdtChannelGetChannelParameters.DtmThrowException", ex.Message, TraceEventType.Error);
            result = string.Empty;
          }
          finally
          {
            // An empty reply from the channel is logged the same way as an exception, and both
            // return string.Empty.
            if (string.IsNullOrEmpty(result))
            {
              TraceWrapper.WriteMessageToLog(traceSource, fdtChannelProxy.ResourceManager, "Error.FdtChannelGetChannelParameters.Failed", TraceEventType.Error);
            }
          }
        }
        else
        {
          // The blocking state is logged; no call reaches the channel.
          TraceWrapper.WriteMessageToLog(traceSource, fdtChannelProxy.ResourceManager, "Error.IFdtChannel.GetChannelParameters.FailedBecausOfWrongState", fdtChannelProxy.StateMachine.DtmState.ToString(), TraceEventType.Error);
        }
      }
      catch (ArgumentNullException ex)
      {
        TraceWrapper.WriteMessageToLog(traceSource, null, "ArgumentNullException.FdtChannelGetChannelParameters", ex.Message, TraceEventType.Error);
      }
      return result;
    }
    /// <summary>
    /// Shorthand that fixes the path to "FDT" and passes a null protocolId, so the protocol comes
    /// from the proxy's first bus category.
    /// </summary>
    public static string FdtChannelGetChannelParameters(FdtChannelProxy fdtChannelProxy)
    {
      return FdtChannelGetChannelParameters(fdtChannelProxy, "FDT", null);
    }




    /// <summary>
    /// fdtChannelSetChannelParameters
    /// </summary>
    /// <param name="fdtChannelProxy"></param>
    /// <param name="fdtXmlDocument"></param>
    /// <returns></returns>
    public static bool FdtChannelSetChannelParameters(FdtChannelProxy fdtChannelProxy, string parameterPath, string protocolId, string fdtXmlDocument)
    {
      // False unless SetChannelParameters returns true.
      bool result = false;

      try
      {
        if (fdtChannelProxy == null)
        {
          throw new ArgumentNullException("fdtChannelProxy");
        }
        // The XML document is the only required text; path and protocol fall back to the same
        // defaults as the getter, "FDT" and the first bus category.
        if (string.IsNullOrEmpty(fdtXmlDocument))
        {
          throw new ArgumentNullException("fdtXmlDocument");
        }

        // The original, possibly null, path and protocol are traced together with the document,
        // before defaults are filled in.
        TraceWrapper.WriteMessageToLog(traceSource, fdtChannelProxy.ResourceManager, "FdtMethodWrapper.FdtChannelSetChannelParameters", fdtChannelProxy.Name, "Placeholder.ParameterPath", parameterPath, "Placeholder.ProtocolId", protocolId, "Placeholder.FdtXmlDocument", fdtXmlDocument, TraceEventType.Verbose);

        // Same state gate as every channel wrapper here.
        if (fdtChannelProxy.StateMachine.CanExecuteMethod(FdtMethod.fdtChannelSetChannelParameters))
        {
          Jigfdt.Fdt100.IFdtChannel fdtChannel = fdtChannelProxy.EncapsulatedObject as Jigfdt.Fdt100.IFdtChannel;
          if (fdtChannel == null)
          {
            throw new ArgumentNullException("fdtChannel");
          }

          try
          {
            // Optional parameters are set to defaults if empty
            if (String.IsNullOrEmpty(parameterPath))
            {
              parameterPath = "FDT";
            }
            if (String.IsNullOrEmpty(protocolId))
            {
              protocolId = fdtChannelProxy.busCategories[0].BusCategoryValue.ToString();
            }
            // Example: with parameterPath null and protocolId "", the channel receives ("FDT",
            // busCategories[0].BusCategoryValue.ToString(), fdtXmlDocument); an empty
            // busCategories list instead lands in the catch and returns false.
            result = fdtChannel.SetChannelParameters(parameterPath, protocolId, fdtXmlDocument);
          }
          catch (Exception ex)
          {
            TraceWrapper.WriteMessageToLogDebug(traceSource, fdtChannelProxy.ResourceManager, "Error.FdtChannelSetChannelParameters.DtmThrowException", ex.Message, TraceEventType.Error);
            result = false;
          }
          finally
          {
            // Runs after the catch as well, so an exception gives both the exception entry and
            // this Failed entry.
            if (!result)
            {
              TraceWrapper.WriteMessageToLog(traceSource, fdtChannelProxy.ResourceManager, "Error.FdtChannelSetChannelParameters.Failed", TraceEventType.Error);
            }
          }
        }
        else
        {
          // False is returned; the log names the DtmState that blocked the write.
          TraceWrapper.WriteMessageToLog(traceSource, fdtChannelProxy.ResourceManager, "Error.IFdtChannel.SetChannelParameters.FailedBecausOfWrongState", fdtChannelProxy.StateMachine.DtmState.ToString(), TraceEventType.Error);
        }
      }
      catch (ArgumentNullException ex)
      {
        TraceWrapper.WriteMessageToLog(traceSource, null, "ArgumentNullException.FdtChannelSetChannelParameters", ex.Message, TraceEventType.Error);
      }
      return result;
    }

    /// <summary>
    /// Shorthand with path "FDT" and a null protocolId, which is then taken from the proxy's first
    /// bus category.
    /// </summary>
    public static bool FdtChannelSetChannelParameters(FdtChannelProxy fdtChannelProxy, string fdtXmlDocument)
    {
      return FdtChannelSetChannelParameters(fdtChannelProxy, "FDT", null, fdtXmlDocument);
    }

    /// <summary>
    /// fdtChannelGetChannelPath
    /// </summary>
    /// <param name="fdtChannelProxy"></param>
    /// <returns></returns>
    public static string FdtChannelGetChannelPath(FdtChannelProxy fdtChannelProxy)
    {
      // Empty string stands for failure, as in the other string-returning wrappers.
      string result = string.Empty;

      try
      {
        if (fdtChannelProxy == null)
        {
          throw new ArgumentNullException("fdtChannelProxy");
        }

        TraceWrapper.WriteMessageToLogDebug(traceSource, fdtChannelProxy.ResourceManager, "FdtMethodWrapper.FdtChannelGetChannelPath", fdtChannelProxy.Name, TraceEventType.Verbose);

        // Reading the path is admitted under the fdtChannelSetChannelParameters entry, like the
        // other channel wrappers.
        if (fdtChannelProxy.StateMachine.CanExecuteMethod(FdtMethod.fdtChannelSetChannelParameters))
        {
          // A missing IFdtChannel interface ends in the outer handler and returns string.Empty.
          Jigfdt.Fdt100.IFdtChannel fdtChannel = fdtChannelProxy.EncapsulatedObject as Jigfdt.Fdt100.IFdtChannel;
          if (fdtChannel == null)
          {
            throw new ArgumentNullException("fdtChannel");
          }

          try
          {

            // Any non-empty text from the channel is returned unchanged; null or empty is logged
            // as a failure in the finally.
            result = fdtChannel.GetChannelPath();
          }
          catch (Exception ex)
          {
            TraceWrapper.WriteMessageToLog(traceSource, fdtChannelProxy.ResourceManager, "Error.FdtChannelGetChannelPath.DtmThrowException", ex.Message, TraceEventType.Error);
            result = string.Empty;
          }
          finally
          {
            if (string.IsNullOrEmpty(result))
            {
              TraceWrapper.WriteMessageToLog(traceSource, fdtChannelProxy.ResourceManager, "Error.FdtChannelGetChannelPath.Failed", TraceEventType.Error);
            }
          }
        }
        else
        {
          // In a refused state the channel is not asked and string.Empty is returned.
          TraceWrapper.WriteMessageToLog(traceSource, fdtChannelProxy.ResourceManager, "Error.IFdtChannel.GetChannelPath.FailedBecausOfWrongState", fdtChannelProxy.StateMachine.DtmState.ToString(), TraceEventType.Error);
        }
      }
      catch (ArgumentNullException ex)
      {
        TraceWrapper.WriteMessageToLog(traceSource, null, "ArgumentNullException.FdtChannelGetChannelPath", ex.Message, TraceEventType.Error);
      }
      return result;
    }

    //
    // ProcessChannelProxy specialized member functions
    //
    /// <summary>
    /// fdtChannelGetChannelParameters
    /// </summary>
    /// <param name="processChannelProxy"></param>
    /// <param name="parameterPath"></param>
    /// <param name="protocolId"></param>
    /// <returns></returns>
    public static string FdtChannelGetChannelParameters(ProcessChannelProxy processChannelProxy, string parameterPath, string protocolId)
    {
      // Same flow as the FdtChannelProxy version, except that an empty parameterPath is filled in
      // from the channel's own path instead of "FDT".
      string result = string.Empty;

      try
      {
        if (processChannelProxy == null)
        {
          throw new ArgumentNullException("processChannelProxy");
        }

        TraceWrapper.WriteMessageToLog(traceSource, processChannelProxy.ResourceManager, "FdtMethodWrapper.FdtChannelGetChannelParameters", processChannelProxy.Name, "Placeholder.ParameterPath", parameterPath, "Placeholder.ProtocolId", protocolId, TraceEventType.Verbose);

        // Uses the same fdtChannelSetChannelParameters gate as the FdtChannelProxy wrappers.
        if (processChannelProxy.StateMachine.CanExecuteMethod(FdtMethod.fdtChannelSetChannelParameters))
        {
          // A process channel whose wrapped object lacks IFdtChannel ends in the outer handler,
          // and string.Empty is returned.
          Jigfdt.Fdt100.IFdtChannel fdtChannel = processChannelProxy.EncapsulatedObject as Jigfdt.Fdt100.IFdtChannel;
          if (fdtChannel == null)
          {
            throw new ArgumentNullException("fdtChannel");
          }

          try
          {
            // Optional parameters are set to defaults if empty
            if (String.IsNullOrEmpty(parameterPath))
            {
              // The default path costs a second call into the channel. If it throws, the catch
              // below handles it like a failure of GetChannelParameters; a null or empty answer is
              // passed on as the path unchanged.
              parameterPath = fdtChannel.GetChannelPath();
            }
            if (String.IsNullOrEmpty(protocolId))
            {
              // Takes the first bus category of the process channel proxy; an empty list throws
              // here and the call returns string.Empty through the catch.
              protocolId = processChannelProxy.busCategories[0].BusCategoryValue.ToString();
            }
            // Example: called with null and null, the channel receives (GetChannelPath(),
            // busCategories[0].BusCategoryValue.ToString()).
            result = fdtChannel.GetChannelParameters(parameterPath, protocolId);
          }
          catch (Exception ex)
          {
            TraceWrapper.WriteMessageToLogDebug(traceSource, processChannelProxy.ResourceManager, "Error.FdtChannelGetChannelParameters.DtmThrowException", ex.Message, TraceEventType.Error);
            result = string.Empty;
          }
          finally
          {
            // Null and empty replies, and an exception that reset result, all log the same Failed
            // entry.
            if (string.IsNullOrEmpty(result))
            {
              TraceWrapper.WriteMessageToLog(traceSource, processChannelProxy.ResourceManager, "Error.FdtChannelGetChannelParameters.Failed", TraceEventType.Error);
            }
          }
        }
        else
        {
          TraceWrapper.WriteMessageToLog(traceSource, processChannelProxy.ResourceManager, "Error.IFdtChannel.GetChannelParameters.FailedBecausOfWrongState", processChannelProxy.StateMachine.DtmState.ToString(), TraceEventType.Error);
        }
      }
      catch (ArgumentNullException ex)
      {
        TraceWrapper.WriteMessageToLog(traceSource, null, "ArgumentNullException.FdtChannelGetChannelParameters", ex.Message, TraceEventType.Error);
      }
      return result;
    }
    /// <summary>
    /// Passes null for both, so the path comes from GetChannelPath and the protocol from the first
    /// bus category of the process channel proxy.
    /// </summary>
    public static string FdtChannelGetChannelParameters(ProcessChannelProxy processChannelProxy)
    {
      return FdtChannelGetChannelParameters(processChannelProxy, null, null);
    }




    /// <summary>
    /// fdtChannelSetChannelParameters
    /// </summary>
    /// <param name="processChannelProxy"></param>
    /// <param name="fdtXmlDocument"></param>
    /// <returns></returns>
    public static bool FdtChannelSetChannelParameters(ProcessChannelProxy processChannelProxy, string parameterPath, string protocolId, string fdtXmlDocument)
    {
      // False unless SetChannelParameters returns true.
      bool result = false;

      try
      {
        if (processChannelProxy == null)
        {
          throw new ArgumentNullException("processChannelProxy");
        }
        // The document is required; path and protocol are optional and defaulted inside the inner
        // try.
        if (string.IsNullOrEmpty(fdtXmlDocument))
        {
          throw new ArgumentNullException("fdtXmlDocument");
        }

        TraceWrapper.WriteMessageToLog(traceSource, processChannelProxy.ResourceManager, "FdtMethodWrapper.FdtChannelSetChannelParameters", processChannelProxy.Name, "Placeholder.ParameterPath", parameterPath, "Placeholder.ProtocolId", protocolId, "Placeholder.FdtXmlDocument", fdtXmlDocument, TraceEventType.Verbose);

        if (processChannelProxy.StateMachine.CanExecuteMethod(FdtMethod.fdtChannelSetChannelParameters))
        {
          Jigfdt.Fdt100.IFdtChannel fdtChannel = processChannelProxy.EncapsulatedObject as Jigfdt.Fdt100.IFdtChannel;
          if (fdtChannel == null)
          {
            throw new ArgumentNullException("fdtChannel");
          }

          try
          {

            // Optional parameters are set to defaults if empty
            if (String.IsNullOrEmpty(parameterPath))
            {
              // As in the getter, an empty path is replaced by the channel's own path, fetched
              // through a separate GetChannelPath call inside this try.
              parameterPath = fdtChannel.GetChannelPath();
            }
            if (String.IsNullOrEmpty(protocolId))
            {
              protocolId = processChannelProxy.busCategories[0].BusCategoryValue.ToString();
            }
            // Example: with null path and null protocol, the channel receives (GetChannelPath(),
            // busCategories[0].BusCategoryValue.ToString(), fdtXmlDocument).
            result = fdtChannel.SetChannelParameters(parameterPath, protocolId, fdtXmlDocument);
          }
          catch (Exception ex)
          {
            TraceWrapper.WriteMessageToLogDebug(traceSource, processChannelProxy.ResourceManager, "Error.FdtChannelSetChannelParameters.DtmThrowException", ex.Message, TraceEventType.Error);
            result = false;
          }
          finally
          {
            // Logged for a false reply and after any exception, including one from GetChannelPath
            // or an empty bus category list.
            if (!result)
            {
              TraceWrapper.WriteMessageToLog(traceSource, processChannelProxy.ResourceManager, "Error.FdtChannelSetChannelParameters.Failed", TraceEventType.Error);
            }
          }
        }
        else
        {
          TraceWrapper.WriteMessageToLog(traceSource, processChannelProxy.ResourceManager, "Error.IFdtChannel.SetChannelParameters.FailedBecausOfWrongState", processChannelProxy.StateMachine.DtmState.ToString(), TraceEventType.Error);
        }
      }
      catch (ArgumentNullException ex)
      {
        TraceWrapper.WriteMessageToLog(traceSource, null, "ArgumentNullException.FdtChannelSetChannelParameters", ex.Message, TraceEventType.Error);
      }
      return result;
    }

    /// <summary>
    /// Shorthand passing null path and protocol, so both are derived from the channel and the
    /// proxy's first bus category.
    /// </summary>
    public static bool FdtChannelSetChannelParameters(ProcessChannelProxy processChannelProxy, string fdtXmlDocument)
    {
      return FdtChannelSetChannelParameters(processChannelProxy, null, null, fdtXmlDocument);
    }

    /// <summary>
    /// fdtChannelGetChannelPath
    /// </summary>
    /// <param name="processChannelProxy"></param>
    /// <returns></returns>
    public static string FdtChannelGetChannelPath(ProcessChannelProxy processChannelProxy)
    {
      // string.Empty is returned when the state machine refuses, an argument is missing or the
      // channel throws.
      string result = string.Empty;

      try
      {
        if (processChannelProxy == null)
        {
          throw new ArgumentNullException("processChannelProxy");
        }

        TraceWrapper.WriteMessageToLogDebug(traceSource, processChannelProxy.ResourceManager, "FdtMethodWrapper.FdtChannelGetChannelPath", processChannelProxy.Name, TraceEventType.Verbose);

        // Admission again uses the fdtChannelSetChannelParameters entry.
        if (processChannelProxy.StateMachine.CanExecuteMethod(FdtMethod.fdtChannelSetChannelParameters))
        {
          Jigfdt.Fdt100.IFdtChannel fdtChannel = processChannelProxy.EncapsulatedObject as Jigfdt.Fdt100.IFdtChannel;
          if (fdtChannel == null)
          {
            throw new ArgumentNullException("fdtChannel");
          }

          try
          {

            // The channel's answer is returned as is; an empty or null answer is logged as failure
            // by the finally below but still returned.
            result = fdtChannel.GetChannelPath();
          }
          catch (Exception ex)
          {
            TraceWrapper.WriteMessageToLog(traceSource, processChannelProxy.ResourceManager, "Error.FdtChannelGetChannelPath.DtmThrowException", ex.Message, TraceEventType.Error);
            result = string.Empty;
          }
          finally
          {
            if (string.IsNullOrEmpty(result))
            {
              TraceWrapper.WriteMessageToLog(traceSource, processChannelProxy.ResourceManager, "Error.FdtChannelGetChannelPath.Failed", TraceEventType.Error);
            }
          }
        }
        else
        {
          TraceWrapper.WriteMessageToLog(traceSource, processChannelProxy.ResourceManager, "Error.IFdtChannel.GetChannelPath.FailedBecausOfWrongState", processChannelProxy.StateMachine.DtmState.ToString(), TraceEventType.Error);
        }
      }
      catch (ArgumentNullException ex)
      {
        // processChannelProxy may be null here, so no resource manager is passed to the log.
        TraceWrapper.WriteMessageToLog(traceSource, null, "ArgumentNullException.FdtChannelGetChannelPath", ex.Message, TraceEventType.Error);
      }
      return result;
    }

  }
}
