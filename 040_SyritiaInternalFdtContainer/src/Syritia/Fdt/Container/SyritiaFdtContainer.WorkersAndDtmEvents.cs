namespace Syritia.Fdt.Container {
	using Syritia.Fdt.Container.XmlWrapper;
	using Syritia.Internal.Fdt.Container;
	using Syritia.Internal.Fdt.Container.Manager;
	using Jigfdt.Fdt100;
	using Jigfdt.FdtFa;
	using System;
	using System.ComponentModel;
	using System.Diagnostics;
	using System.Linq;
	using System.Threading;
	using static Syritia.Internal.UiControlInvokerExtension;
	using DtmProxy = Syritia.Internal.Fdt.Container.DtmProxy;
	using ProjectNode = Syritia.Internal.Fdt.Container.ProjectNode;

	public partial class SyritiaFdtContainer : ISyritiaFdtContainer, IDisposable,
				IDtmAuditTrailEvents, IDtmEvents, IDtmEvents2, IDtmScanEvents,
				IDtmSingleDeviceDataAccessEvents, IDtmSingleInstanceDataAccessEvents,
				IFdtActiveX, IFdtActiveX2, IFdtContainer, IFdtDialog, IFdtProcessImageEvents,
				IFdtFaProcessImageControl, IFdtFaEvents, IFdtTopology, IFieldbusInfo {

		#region connect project background worker

		private void connectProjectBackgroundWorker_DoWork(object sender, DoWorkEventArgs e) {
			Thread.CurrentThread.CurrentCulture = CurrentCultureInfo;
			Thread.CurrentThread.CurrentUICulture = CurrentUICultureInfo;
			ConnectProject(sender as BackgroundWorker, e);
		}

		/// <summary>
		/// Runs on the thread that created the worker. UserState may be null, and null is reported
		/// as an empty state string. Application.DoEvents lets the UI repaint the progress while
		/// this handler runs, and it can also re-enter other queued handlers.
		/// </summary>
		private void connectProjectBackgroundWorker_ProgressChanged(object sender, System.ComponentModel.ProgressChangedEventArgs e) {
			Thread.CurrentThread.CurrentCulture = CurrentCultureInfo;
			Thread.CurrentThread.CurrentUICulture = CurrentUICultureInfo;
			var state = "";
			if (e.UserState != null) {
				state = e.UserState.ToString();
			}

			// The percentage is narrowed to short, which is lossless for the usual range of 0 to
			// 100.
			OnProgressChanged(new ProgressChangedEventArgs("", "", state, (short)e.ProgressPercentage, true));
			System.Windows.Forms.Application.DoEvents();
		}

		private void connectProjectBackgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e) {
			var error = string.Empty;
			Thread.CurrentThread.CurrentCulture = CurrentCultureInfo;
			Thread.CurrentThread.CurrentUICulture = CurrentUICultureInfo;
			// On error, the exception text is captured but no progress message is raised.
			// OnProgressEnded is still always raised.
			if (e.Error != null) {
				error = e.Error.ToString();
			} else if (e.Cancelled) {
				OnProgressChanged(new ProgressChangedEventArgs("",
					resourceManager.GetString("ConnectProject.Aborted.Text"), "", 100, false));
			} else {
				OnProgressChanged(new ProgressChangedEventArgs("",
					resourceManager.GetString("ConnectProject.Completed.Text"), "", 100, false));
			}

			OnProgressEnded(new ProgressChangedEventArgs("", "", "", 100, true));
		}

		#endregion

		#region connect background worker

		private void connectBackgroundWorker_DoWork(object sender, DoWorkEventArgs e) {
			Thread.CurrentThread.CurrentCulture = CurrentCultureInfo;
			Thread.CurrentThread.CurrentUICulture = CurrentUICultureInfo;
			Connect(sender as BackgroundWorker, e);
		}

		private void connectBackgroundWorker_ProgressChanged(object sender, System.ComponentModel.ProgressChangedEventArgs e) {
			Thread.CurrentThread.CurrentCulture = CurrentCultureInfo;
			Thread.CurrentThread.CurrentUICulture = CurrentUICultureInfo;
			var state = "";
			if (e.UserState != null) {
				state = e.UserState.ToString();
			}

			OnProgressChanged(new ProgressChangedEventArgs("", "", state, (short)e.ProgressPercentage, true));
			System.Windows.Forms.Application.DoEvents();
		}

		private void connectBackgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e) {
			var error = string.Empty;
			Thread.CurrentThread.CurrentCulture = CurrentCultureInfo;
			Thread.CurrentThread.CurrentUICulture = CurrentUICultureInfo;
			if (e.Error != null) {
				error = e.Error.ToString();
			} else if (e.Cancelled) {
				OnProgressChanged(new ProgressChangedEventArgs("",
					resourceManager.GetString("ConnectProject.Aborted.Text"), "", 100, false));
			} else {
				OnProgressChanged(new ProgressChangedEventArgs("",
					resourceManager.GetString("ConnectProject.Completed.Text"), "", 100, false));
			}

			OnProgressEnded(new ProgressChangedEventArgs("", "", "", 100, true));
		}

		#endregion

		#region disconnect project background worker

		private void disconnectProjectBackgroundWorker_DoWork(object sender, DoWorkEventArgs e) {
			Thread.CurrentThread.CurrentCulture = CurrentCultureInfo;
			Thread.CurrentThread.CurrentUICulture = CurrentUICultureInfo;
			DisConnectProject(sender as BackgroundWorker, e);
		}

		private void disconnectProjectBackgroundWorker_ProgressChanged(object sender, System.ComponentModel.ProgressChangedEventArgs e) {
			Thread.CurrentThread.CurrentCulture = CurrentCultureInfo;
			Thread.CurrentThread.CurrentUICulture = CurrentUICultureInfo;
			var state = "";
			if (e.UserState != null) {
				state = e.UserState.ToString();
			}

			OnProgressChanged(new ProgressChangedEventArgs("", "", state, (short)e.ProgressPercentage, true));
			System.Windows.Forms.Application.DoEvents();
		}

		private void disconnectProjectBackgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e) {
			var error = string.Empty;
			Thread.CurrentThread.CurrentCulture = CurrentCultureInfo;
			Thread.CurrentThread.CurrentUICulture = CurrentUICultureInfo;
			if (e.Error != null) {
				error = e.Error.ToString();
			} else if (e.Cancelled) {
				// The aborted case reuses the ConnectProject abort text.
				OnProgressChanged(new ProgressChangedEventArgs("",
					resourceManager.GetString("ConnectProject.Aborted.Text"), "", 100, false));
			} else {
				OnProgressChanged(new ProgressChangedEventArgs("",
					resourceManager.GetString("DisConnectProject.Completed.Text"), "", 100, false));
			}

			OnProgressEnded(new ProgressChangedEventArgs("", "", "", 100, true));
		}

		#endregion

		#region addDtmToCatalog background worker

		private void addDtmToCatalogBackgroundWorker_DoWork(object sender, DoWorkEventArgs e) {
			Thread.CurrentThread.CurrentCulture = CurrentCultureInfo;
			Thread.CurrentThread.CurrentUICulture = CurrentUICultureInfo;
			DoAddDtmToCatalog(sender as BackgroundWorker, e);
		}

		private void addDtmToCatalogBackgroundWorker_ProgressChanged(object sender, System.ComponentModel.ProgressChangedEventArgs e) {
			// Shows the DTM currently being processed, using its Name or, when that is null, its
			// ProgId, followed by any sub-text. The reported percentage comes from the worker.
			string state;
			if (currentProgressedDtmProxy != null) {
				state = currentProgressedDtmProxy.Name ?? currentProgressedDtmProxy.ProgId;
				if (!string.IsNullOrEmpty(currentProgressedDtmProxySubText)) {
					state = state + " " + currentProgressedDtmProxySubText;
				}
			} else {
				state = string.Empty;
			}

			OnProgressChanged(new ProgressChangedEventArgs(resourceManager.GetString("UpdateCatalog.Title"),
				resourceManager.GetString("UpdateCatalog.Text"), state, (short)e.ProgressPercentage, true));
		}

		private void addDtmToCatalogBackgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e) {
			OperationResult operationResult;
			var error = string.Empty;
			Thread.CurrentThread.CurrentCulture = CurrentCultureInfo;
			Thread.CurrentThread.CurrentUICulture = CurrentUICultureInfo;
			if (e.Error != null) {
				operationResult = OperationResult.Error;
				error = e.Error.ToString();
			} else if (e.Cancelled) {
				operationResult = OperationResult.UserAbort;
				error = "Adding DTM to Catalog aborted.";
				OnProgressChanged(new ProgressChangedEventArgs(resourceManager.GetString("UpdateCatalog.Title"),
					resourceManager.GetString("UpdateCatalog.Aborted.Text"), "", 100, false));
				// On cancel, the catalog is restored from backupDtmCatalog before the project is
				// synchronized. Errors keep whatever partial catalog was built.
				DtmCatalog.LoadCatalog(backupDtmCatalog);
			} else {
				operationResult = OperationResult.OK;
				OnProgressChanged(new ProgressChangedEventArgs(resourceManager.GetString("UpdateCatalog.Title"),
					resourceManager.GetString("UpdateCatalog.Completed.Text"), "", 100, false));
			}

			// Runs for every outcome, so project nodes always reflect the catalog that is now
			// loaded.
			SynchronizeProjectWithUpdatedDtmCatalog();
			OnCatalogUpdated(new CatalogUpdatedEventArgs(dtmCatalog.DtmTypes, operationResult, error));
		}

		#endregion

		#region updateCatalog background worker

		private void updateCatalogBackgroundWorker_DoWork(object sender, DoWorkEventArgs e) {
			Thread.CurrentThread.CurrentCulture = CurrentCultureInfo;
			Thread.CurrentThread.CurrentUICulture = CurrentUICultureInfo;
			UpdateCatalog(sender as BackgroundWorker, e);
		}

		private void updateCatalogBackgroundWorker_ProgressChanged(object sender, System.ComponentModel.ProgressChangedEventArgs e) {
			Thread.CurrentThread.CurrentCulture = CurrentCultureInfo;
			Thread.CurrentThread.CurrentUICulture = CurrentUICultureInfo;
			string state;
			if (currentProgressedDtmProxy != null) {
				// Unlike the add-to-catalog handler, this one shows only the ProgId, never the
				// Name.
				state = currentProgressedDtmProxy.ProgId;
				if (!string.IsNullOrEmpty(currentProgressedDtmProxySubText)) {
					state = state + " " + currentProgressedDtmProxySubText;
				}
			} else {
				state = string.Empty;
			}

			OnProgressChanged(new ProgressChangedEventArgs(resourceManager.GetString("UpdateCatalog.Title"),
				resourceManager.GetString("UpdateCatalog.Text"), state, (short)e.ProgressPercentage, true));
		}

		private void updateCatalogBackgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e) {
			OperationResult operationResult;
			var error = string.Empty;
			Thread.CurrentThread.CurrentCulture = CurrentCultureInfo;
			Thread.CurrentThread.CurrentUICulture = CurrentUICultureInfo;
			if (e.Error != null) {
				operationResult = OperationResult.Error;
				error = e.Error.ToString();
			} else if (e.Cancelled) {
				operationResult = OperationResult.UserAbort;
				error = "Verify Project aborted.";
				OnProgressChanged(new ProgressChangedEventArgs(resourceManager.GetString("UpdateCatalog.Title"),
					resourceManager.GetString("UpdateCatalog.Aborted.Text"), "", 100, false));
				// As in the add-to-catalog worker, a cancelled update rolls the catalog back to
				// the backup.
				DtmCatalog.LoadCatalog(backupDtmCatalog);
			} else {
				operationResult = OperationResult.OK;
				OnProgressChanged(new ProgressChangedEventArgs(resourceManager.GetString("UpdateCatalog.Title"),
					resourceManager.GetString("UpdateCatalog.Completed.Text"), "", 100, false));
			}

			SynchronizeProjectWithUpdatedDtmCatalog();
			OnCatalogUpdated(new CatalogUpdatedEventArgs(dtmCatalog.DtmTypes, operationResult, error));
		}

		#endregion

		#region uploadParameters background worker

		/// <summary>
		/// Unlike the other DoWork handlers, this one does not set the worker thread's culture.
		/// </summary>
		private void uploadParametersBackgroundWorker_DoWork(object sender, DoWorkEventArgs e) {
			UploadParameters(sender as BackgroundWorker, e);
		}

		private void uploadParametersBackgroundWorker_ProgressChanged(object sender, System.ComponentModel.ProgressChangedEventArgs e) {
			Thread.CurrentThread.CurrentCulture = CurrentCultureInfo;
			Thread.CurrentThread.CurrentUICulture = CurrentUICultureInfo;
			var state = "";
			if (e.UserState != null) {
				state = e.UserState.ToString();
			}

			OnProgressChanged(new ProgressChangedEventArgs("", "", state, (short)e.ProgressPercentage, true));
		}

		private void uploadParametersBackgroundWorker_RunWorkerCompleted(object sender,
			RunWorkerCompletedEventArgs e) {
			// On error, no progress message is raised. OnProgressEnded is still always raised.
			if (e.Error != null) {
				// A failed upload is not reported with the completed text.
			} else if (e.Cancelled) {
				TraceWrapper.WriteMessageToLogDebug(traceSource, null, "UploadParametersBackgroundWorker.RunWorkerCompleted.Aborted", TraceEventType.Verbose);
				OnProgressChanged(new ProgressChangedEventArgs("",
					resourceManager.GetString("UploadParameters.Aborted.Text"), "", 100, false));
			} else {
				TraceWrapper.WriteMessageToLogDebug(traceSource, null, "UploadParametersBackgroundWorker.RunWorkerCompleted.Completed", TraceEventType.Verbose);
				OnProgressChanged(new ProgressChangedEventArgs("",
					resourceManager.GetString("UploadParameters.Completed.Text"), "", 100, false));
			}

			OnProgressEnded(new ProgressChangedEventArgs("", "", "", 100, true));
		}

		#endregion

		#region downloadParameters background worker

		private void downloadParametersBackgroundWorker_DoWork(object sender, DoWorkEventArgs e) {
			DownloadParameters(sender as BackgroundWorker, e);
		}

		private void downloadParametersBackgroundWorker_ProgressChanged(object sender, System.ComponentModel.ProgressChangedEventArgs e) {
			Thread.CurrentThread.CurrentCulture = CurrentCultureInfo;
			Thread.CurrentThread.CurrentUICulture = CurrentUICultureInfo;
			var state = "";
			if (e.UserState != null) {
				state = e.UserState.ToString();
			}

			OnProgressChanged(new ProgressChangedEventArgs("", "", state, (short)e.ProgressPercentage, true));
		}

		private void downloadParametersBackgroundWorker_RunWorkerCompleted(object sender,
			RunWorkerCompletedEventArgs e) {
			// The download worker reuses the upload trace keys and resource texts, so both
			// transfers read the same in logs and UI.
			if (e.Error != null) {
				// A failed download is not reported with the completed text.
			} else if (e.Cancelled) {
				TraceWrapper.WriteMessageToLogDebug(traceSource, null, "UploadParametersBackgroundWorker.RunWorkerCompleted.Aborted", TraceEventType.Verbose);
				OnProgressChanged(new ProgressChangedEventArgs("",
					resourceManager.GetString("UploadParameters.Aborted.Text"), "", 100, false));
			} else {
				TraceWrapper.WriteMessageToLogDebug(traceSource, null, "UploadParametersBackgroundWorker.RunWorkerCompleted.Completed", TraceEventType.Verbose);
				OnProgressChanged(new ProgressChangedEventArgs("",
					resourceManager.GetString("UploadParameters.Completed.Text"), "", 100, false));
			}

			OnProgressEnded(new ProgressChangedEventArgs("", "", "", 100, true));
		}

		#endregion

		#region IDtmAuditTrailEvents

		/// <summary>
		/// 		This function opens a new transaction for a DTM. All following OnLog function calls are part
		/// 		of this transaction and must be associated to this DTM.
		/// </summary>
		/// <param name="systemTag">
		/// 			Unique DTM identifier assigned by the Container. It is not allowed to
		/// 			modify the string content.
		/// </param>
		/// <returns>
		/// 			Returns <strong>true</strong> in case of success. In case of error, the function returns
		/// 			<strong>false</strong>.
		/// </returns>
		public bool OnStartTransaction(string systemTag) {
			var result = true;
			try {
				if (string.IsNullOrEmpty(systemTag)) {
					throw new ArgumentNullException(nameof(systemTag));
				}

				TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager,
					"IDtmAuditTrailEvents.OnStartTransaction", systemTag, TraceEventType.Verbose);

				// Unknown system tags still return true. Only a null or empty tag makes the result
				// false.
				if (GetDtmProxyBySystemTag(systemTag) is DtmProxy dtmProxy) {
					TraceWrapper.WriteMessageToLog(traceSource, resourceManager,
						"IDtmAuditTrailEvents.OnStartTransaction", dtmProxy.Name, TraceEventType.Information);

					OnAuditTrailTransactionStarting(new AuditTrailTransactionStartingEventArgs(dtmProxy));
				}
			} catch (ArgumentNullException e) {
				TraceWrapper.WriteMessageToLog(traceSource, null, "ArgumentNullException.SyritiaFdtContainer",
					e.Message, TraceEventType.Error);
				result = false;
			}

			return result;
		}

		/// <summary>
		/// 		This function writes a log entry in a log file. This function can only be called within a
		/// 		OnStartTransaction and OnEndTransaction block. It requires an application interface of the
		/// 		container to write the log entry to the physical log file.
		/// </summary>
		/// <param name="systemTag">
		/// 			Unique DTM identifier assigned by the Container. It is not allowed to
		/// 			modify the string content.
		/// </param>
		/// <param name="logEntry">
		/// 			The log entry to be associated with the DTM. It is not allowed to modify the
		/// 			string content.
		/// </param>
		public void OnAuditTrailEvent(string systemTag, string logEntry) {
			try {
				if (string.IsNullOrEmpty(systemTag)) {
					throw new ArgumentNullException(nameof(systemTag));
				}

				if (string.IsNullOrEmpty(logEntry)) {
					throw new ArgumentNullException(nameof(logEntry));
				}

				TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, "IDtmAuditTrailEvents.OnAuditTrailEvent",
					systemTag, "IDtmAuditTrailEvents.LogEntry", logEntry, TraceEventType.Verbose);

				// Entries for unknown system tags are logged at Verbose level only and raise no
				// event.
				if (GetDtmProxyBySystemTag(systemTag) is DtmProxy dtmProxy) {
					TraceWrapper.WriteMessageToLog(traceSource, resourceManager,
						"IDtmAuditTrailEvents.OnAuditTrailEvent", dtmProxy.Name, "IDtmAuditTrailEvents.LogEntry",
						logEntry, TraceEventType.Information);

					OnAuditTrailLogEntryIssued(new AuditTrailLogEntryIssuedEventArgs(dtmProxy, logEntry));
				}
			} catch (ArgumentNullException e) {
				TraceWrapper.WriteMessageToLog(traceSource, null, "ArgumentNullException.SyritiaFdtContainer", e.Message,
					TraceEventType.Error);
			}
		}

		/// <summary>
		/// 		This function closes a transaction for a DTM. All following OnLog function calls are not
		/// 		associated to this DTM.
		/// </summary>
		/// <param name="systemTag">
		/// 			Unique DTM identifier assigned by the Container. It is not allowed to
		/// 			modify the string content.
		/// </param>
		/// <returns>
		/// 			Returns <strong>true</strong> in case of success. In case of error, the function returns
		/// 			<strong>false</strong>.
		/// </returns>
		public bool OnEndTransaction(string systemTag) {
			var result = true;
			try {
				if (string.IsNullOrEmpty(systemTag)) {
					throw new ArgumentNullException(nameof(systemTag));
				}

				TraceWrapper.WriteMessageToLog(traceSource, resourceManager, "IDtmAuditTrailEvents.OnEndTransaction",
					systemTag, TraceEventType.Information);

				// As with OnStartTransaction, an unknown tag still returns true.
				if (GetDtmProxyBySystemTag(systemTag) is DtmProxy dtmProxy) {
					TraceWrapper.WriteMessageToLog(traceSource, resourceManager,
						"IDtmAuditTrailEvents.OnEndTransaction", dtmProxy.Name, TraceEventType.Information);

					OnAuditTrailTransactionEnded(new AuditTrailTransactionEndedEventArgs(dtmProxy));
				}
			} catch (ArgumentNullException e) {
				TraceWrapper.WriteMessageToLog(traceSource, null, "ArgumentNullException.SyritiaFdtContainer",
					e.Message, TraceEventType.Error);
				result = false;
			}

			return result;
		}

		#endregion

		#region IDtmEvents

		/// <summary>
		/// This function is called before the DTM instance will be released in memory by the Container.
		/// The given system tag will be invalid after this function call.
		/// </summary>
		/// <param name="systemTag">Unique DTM identifier assigned by the Container.</param>
		internal void InternalOnPreparedToRelease(string systemTag) {
			TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, "IDtmEvents.OnPreparedToRelease",
				systemTag, TraceEventType.Verbose);

			if ((systemTag == null) || (systemTag.Length < 1)) {
				TraceWrapper.WriteMessageToLog(traceSource, resourceManager, "ArgumentNullException.SystemTag",
					TraceEventType.Error);
				throw new ArgumentNullException(nameof(systemTag));
			}

			if (GetDtmProxyBySystemTag(systemTag) is DtmProxy dtmProxy) {
				TraceWrapper.WriteMessageToLog(traceSource, resourceManager, "IDtmEvents.OnPreparedToRelease",
					dtmProxy.Name, TraceEventType.Information);

				try {
					// Runs any pending ShowUiDialog callback for this tag before the tag becomes
					// invalid. A failure there is logged at Information level and does not stop
					// the proxy from being removed from the table below.
					callbackManager.ExecuteCallbackEntry(systemTag, CallbackMethod.ShowUiDialog);
				} catch (Exception) {
					TraceWrapper.WriteMessageToLog(traceSource, resourceManager, "IDtmEvents.OnPreparedToRelease",
						dtmProxy.Name, TraceEventType.Information);
				}

				// The table is keyed by the proxy's own SystemTag, and removing the entry makes
				// later lookups by this tag find nothing.
				if (systemTagDtmProxyTable.ContainsKey(dtmProxy.SystemTag)) {
					systemTagDtmProxyTable.Remove(dtmProxy.SystemTag);
				}
			}
		}

		/// <summary>
		/// This function is called before the DTM instance will be released in memory by the Container.
		/// The given system tag will be invalid after this function call.
		/// </summary>
		/// <param name="methodParameters">
		/// This parameter is a object array that stores all parameter of the FDT method call.
		/// The array has the following entries: 0 - systemTag
		/// </param>
		/// <returns>Returns null as this method has the void as return value.</returns>
		internal object InternalOnPreparedToRelease(object[] methodParameters) {
			// Entry 0 must exist. A non-string value becomes null and then throws
			// ArgumentNullException in the overload it calls.
			var systemTag = methodParameters[0] as string;

			InternalOnPreparedToRelease(systemTag);
			return null;
		}


		/// <summary>
		/// This function is called when a DTM closes its dialog and the container has to close this
		/// dialog as well. If the DTM supports synchronous invocation of the container from the instance
		/// data thread, then OnApplicationClosed can also be called synchronously.
		/// Notifies that the DTM is no longer using following asynchronously invoked functions.
		/// </summary>
		/// <param name="invokeId">
		/// This is the id that identifies the request sent to the DTM. Can be empty if the DTM does not
		/// support synchronous invocation from the instance data thread
		/// </param>
		public void OnApplicationClosed(string invokeId) {
			TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, "IDtmEvents.OnApplicationClosed",
				invokeId, TraceEventType.Verbose);
			if ((invokeId == null) || invokeId.Length < 1) {
				TraceWrapper.WriteMessageToLog(traceSource, resourceManager, "ArgumentNullException.InvokeId",
					TraceEventType.Error);
				throw new ArgumentNullException(nameof(invokeId));
			}

			// Invoke ids are lower-cased before lookup, so they must also be stored lower-case in
			// both managers for the match to work.
			invokeId = invokeId.ToLower();
			// The internal manager is searched first. Only on a miss is the external-apps manager
			// tried, and only an entry found there is removed. An id found in neither manager is
			// logged and ignored, and no UI control is closed.
			if (!(invokeIdObjectManager.GetValue(invokeId) is ProjectNode projectNode)) {
				if (!(invokeIdObjectManagerExternalApps.GetValue(invokeId) is ProjectNode projectNodeExternal)) {
					TraceWrapper.WriteMessageToLog(traceSource, resourceManager, "ArgumentNullException.ProjectNode",
						TraceEventType.Error);
					return;
				}

				invokeIdObjectManagerExternalApps.Remove(invokeId);
				projectNode = projectNodeExternal;
			}

			if (projectNode is DtmProxy dtmProxy) {
				// Records the close as an asynchronous response and marks the DTM's internal data
				// as dirty, so it is treated as changed afterwards.
				dtmProxy.AsynchronousResponseEvent |= AsynchronousResponseEvent.OnApplicationClosed;
				dtmProxy.DtmInternalDataIsDirty = true;
			}

			TraceWrapper.WriteMessageToLog(traceSource, resourceManager, "IDtmEvents.OnApplicationClosed",
				projectNode.Name, TraceEventType.Information);

			// Runs for every node that resolved, including nodes that are not DtmProxy.
			uiControlManager.CloseRemovedUIControl(invokeId);
		}

		/// <summary>
		/// This function notifies the Container that the values of the DTM parameter changed. This
		/// function notification function shall also be called, if, for example, the downloaded
		/// parameterization involves changing the variable attributes. Depending on its needs the
		/// Container can activate/ deactivate the functions defined for the DTM.
		/// </summary>
		/// <param name="systemTag">Unique DTM identifier assigned by the Container.</param>
		/// <param name="parameter">
		/// A comma separated list of parameter tags indicates the modified parameters.
		/// The parameter are described in their variable description which is an XML string.
		/// If more than one variable has changed, all changed variables are listed in this string.
		/// The client may pull the new value using the callback method
		/// IFdtTopology.GetCommParameters(SystemTag,ParameterTag,ref ParamValue).
		/// Empty parameter string means multiple, possible unknown parameter changed.
		/// In this case the container needs to refresh its complete internal value cache.
		/// </param>
		public void OnParameterChanged(string systemTag, string parameter) {
			TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, "IDtmEvents.OnParameterChanged",
				systemTag, "Placeholder.Parameter", parameter, TraceEventType.Verbose);

			if ((systemTag == null) || (systemTag.Length < 1)) {
				TraceWrapper.WriteMessageToLog(traceSource, resourceManager, "ArgumentNullException.SystemTag",
					TraceEventType.Error);
				throw new ArgumentNullException(nameof(systemTag));
			}

			// Events from unknown system tags are ignored. So are events from DTMs still in
			// DtmState.Init, so parameter reads are not issued while the DTM is being created.
			if (!(GetDtmProxyBySystemTag(systemTag) is DtmProxy dtmProxy) || dtmProxy.DtmState == DtmState.Init) {
				return;
			}

			dtmProxy.AsynchronousResponseEvent |= AsynchronousResponseEvent.IDtmEventsOnParameterChanged;

			TraceWrapper.WriteMessageToLog(traceSource, resourceManager, "IDtmEvents.OnParameterChanged",
				dtmProxy.Name, TraceEventType.Information);

			// Posted rather than run inline, so the DTM's callback returns at once. The current
			// project hash travels with the call so UpdateParameters can drop it when the project
			// has changed by the time it runs. Any access to project here happens on the calling
			// thread.
			MainFormInvoker.BeginInvokeIfRequired(
				new OnParameterChangedDelegate(this.UpdateParameters),
				new object[] { dtmProxy, parameter, project.GetHashCode() });
		}

		/// <summary>
		/// Runs on the main form's thread through BeginInvokeIfRequired, after OnParameterChanged
		/// has returned. The hash is the project hash captured when the event was queued. If the
		/// project was closed or replaced in the meantime, the hash no longer matches and the
		/// update is dropped. A hash of zero skips this check entirely.
		/// </summary>
		private void UpdateParameters(DtmProxy dtmProxy, string parameter, int hash) {
			if (hash != 0) {
				if (project == null || hash != project.GetHashCode()) {
					return;
				}
			}

			// The name and address are read before the null check below, so dtmProxy must not be
			// null when it gets here.
			var oldName = dtmProxy.DisplayName;
			var oldAddress = dtmProxy.BusAddress;
			// get all new or changed parameters from DTM
			if (dtmProxy != null) {
				// An empty or null parameter list means the complete parameter and channel set is
				// re-read. Otherwise only the listed tags are updated.
				if (string.IsNullOrEmpty(parameter)) {
					dtmProxy.UpdateParameters();
					dtmProxy.UpdateChannelsFromParameters();
				} else {
					dtmProxy.UpdateParameters(parameter);
					dtmProxy.UpdateChannelsFromParameters(parameter);
				}

				// if the address has changed, the ui location name needs to be updated in the UI       
				if (dtmProxy.DisplayName.CompareTo(oldName) != 0 ||
				    dtmProxy.BusAddress.CompareTo(oldAddress) != 0) {
					ForceProjectNodeNameChanged(dtmProxy);
				}

				// route event to all attached objects
				if (parameterChanged != null &&
				    !delayParameterChangedEventList.Contains(dtmProxy.SystemTag)) {
					parameterChanged(dtmProxy, new ParameterChangedEventArgs(parameter));
				}

				FdtMethodWrapper.FdtEventsChildParameterChanged(dtmProxy);
				// Data is not flagged dirty while a save is in progress, so a save does not mark
				// the data it is writing as changed.
				if (!isSaving) {
					dtmProxy.DtmInternalDataIsDirty = true;
				}
			}
		}

		/// <summary>
		/// 		This function returns the scan result that was requested with IFdtTopology.ScanDevices
		/// 		function call. The scan result is returned in a well defined XML string. It is used to
		/// 		search for devices on the network.
		/// </summary>
		/// <param name="invokeId">
		/// 			This parameter is the id that identifies the request sent to the DTM by the
		/// 			IFdtTopology.ScanDevices function. Identical with the invoke Id parameter transferred from
		/// 			the Container in the IFdtTopology.ScanDevices.
		/// </param>
		/// <param name="response">
		/// 			This parameter is the return string. The content of the string is the scan
		/// 			result for the sub network defined by the invokeId.
		/// </param>
		void IDtmEvents.OnScanResponse(string invokeId, string response) {
			try {
				if (string.IsNullOrEmpty(invokeId)) {
					throw new ArgumentNullException(nameof(invokeId));
				}

				if (string.IsNullOrEmpty(response)) {
					throw new ArgumentNullException(nameof(response));
				}

				// Lower-cased to match the keys used by invokeIdObjectManager. Unlike
				// OnApplicationClosed, the external-apps manager is not consulted here.
				invokeId = invokeId.ToLower();

				if (!(invokeIdObjectManager.GetValue(invokeId) is ProjectNode projectNode)) {
					throw new ArgumentNullException(nameof(projectNode));
				}

				// The topology event is raised before the log entry. If a handler throws, nothing
				// is logged and the exception leaves this method, unless it is an
				// ArgumentNullException.
				OnTopologyScanned(new TopologyScannedEventArgs(projectNode, response));

				TraceWrapper.WriteMessageToLog(traceSource, resourceManager, "IDtmEvents.OnScanResponse",
					invokeId, "Placeholder.Response", response, TraceEventType.Information);
			} catch (ArgumentNullException e) {
				TraceWrapper.WriteMessageToLog(traceSource, null, "ArgumentNullException.SyritiaFdtContainer", e.Message,
					TraceEventType.Error);
			}
		}

		/// <summary>
		/// This function notifies the Container if the online state of the DTM has been changed. The
		/// function call has no relation to an asynchronous response.
		/// </summary>
		/// <param name="systemTag">Unique DTM identifier assigned by the Container.</param>
		/// <param name="onlineState">True means device is online, else device offline.</param>
		public void OnOnlineStateChanged(string systemTag, bool onlineState) {
			TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, "IDtmEvents.OnOnlineStateChanged",
				systemTag, "Placeholder.OnlineState", onlineState.ToString(), TraceEventType.Verbose);

			if ((systemTag == null) || (systemTag.Length < 1)) {
				TraceWrapper.WriteMessageToLog(traceSource, resourceManager, "ArgumentNullException.SystemTag",
					TraceEventType.Error);
				throw new ArgumentNullException(nameof(systemTag));
			}

			if (GetDtmProxyBySystemTag(systemTag) is DtmProxy dtmProxy) {
				dtmProxy.AsynchronousResponseEvent |= AsynchronousResponseEvent.IDtmEventsOnOnlineStateChanged;

				// The online state is forced to false when all of these hold: the
				// IFdtTopologyOnlineWithDeviceType flag is set, the vendor string matches, and the
				// DTM is not in ConnectedOnlineOffline. In every other case the reported state is
				// applied as given. MenuManager below still receives the reported onlineState, not
				// the forced one.
				if ((dtmProxy.AsynchronousResponseEvent & AsynchronousResponseEvent.IFdtTopologyOnlineWithDeviceType) ==
				    AsynchronousResponseEvent.IFdtTopologyOnlineWithDeviceType &&
				    dtmProxy.Vendor == "SICK AG" &&
				    dtmProxy.DtmState != DtmState.ConnectedOnlineOffline) {
					// Sick DTMs can go online while creation (not connected) without any valid
					// information about the type of devices. (do not satisfy the FDT specification)
					dtmProxy.SetOnlineState(false);
				} else {
					dtmProxy.SetOnlineState(onlineState);
				}

				if (MenuManager != null) {
					MenuManager.OnOnlineStateChanged(dtmProxy, onlineState);
				}

				TraceWrapper.WriteMessageToLog(traceSource, resourceManager, "IDtmEvents.OnOnlineStateChanged",
					dtmProxy.Name, "Placeholder.OnlineState", onlineState.ToString(), TraceEventType.Information);
			}
		}

		/// <summary>
		/// This function notifies the Container if the channel node has been changed.
		/// </summary>
		/// <param name="systemTag">Unique DTM identifier assigned by the Container.</param>
		/// <param name="channelPath">This parameter describes the path of the changed channel.</param>
		public void OnChannelFunctionChanged(string systemTag, string channelPath) {
			TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, "IDtmEvents.OnChannelFunctionChanged",
				systemTag, "Placeholder.ChannelPath", channelPath, TraceEventType.Verbose);

			if ((systemTag == null) || (systemTag.Length < 1)) {
				TraceWrapper.WriteMessageToLog(traceSource, resourceManager, "ArgumentNullException.SystemTag",
					TraceEventType.Error);
				throw new ArgumentNullException(nameof(systemTag));
			}

			if ((channelPath == null) || (channelPath.Length < 1)) {
				TraceWrapper.WriteMessageToLog(traceSource, resourceManager, "ArgumentNullException.ChannelPath",
					TraceEventType.Error);
				throw new ArgumentNullException(nameof(channelPath));
			}

			TraceWrapper.WriteMessageToLog(traceSource, resourceManager, "IDtmEvents.OnChannelFunctionChanged",
				systemTag, "Placeholder.ChannelPath", channelPath, TraceEventType.Information);

			if (GetDtmProxyBySystemTag(systemTag) is DtmProxy dtmProxy) {
				TraceWrapper.WriteMessageToLog(traceSource, resourceManager, "IDtmEvents.OnChannelFunctionChanged",
					dtmProxy.Name, "Placeholder.ChannelPath", channelPath, TraceEventType.Information);
			}
		}

		/// <summary>
		/// This function notifies the Container if the functions of the DTM has been changed.
		/// </summary>
		/// <param name="systemTag">Unique DTM identifier assigned by the Container.</param>
		public void OnFunctionChanged(string systemTag) {
			// Returns before any validation when there is no project or it has no children, so a
			// null or empty system tag only throws while a populated project is open.
			if (Project == null) {
				return;
			}

			if (Project.Children.Count == 0) {
				return;
			}

			TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, "IDtmEvents.OnFunctionChanged", systemTag, TraceEventType.Verbose);
			if ((systemTag == null) || (systemTag.Length < 1)) {
				TraceWrapper.WriteMessageToLog(traceSource, resourceManager, "ArgumentNullException.SystemTag",
					TraceEventType.Error);
				throw new ArgumentNullException("functions");
			}

			if (!(GetDtmProxyBySystemTag(systemTag) is DtmProxy dtmProxy)) {
				return;
			}

			// Methods are only fetched in the configured or connected states listed here. In any
			// other state the notification is dropped without setting the flag.
			if (dtmProxy.DtmState == DtmState.ConfiguredOffline ||
			    dtmProxy.DtmState == DtmState.ConfiguredOnlineOnline ||
			    dtmProxy.DtmState == DtmState.ConfiguredOnlineOffline ||
			    dtmProxy.DtmState == DtmState.Connected ||
			    dtmProxy.DtmState == DtmState.ConnectedOnlineOffline ||
			    dtmProxy.DtmState == DtmState.ConnectedOnlineOnline) {
				dtmProxy.AsynchronousResponseEvent |= AsynchronousResponseEvent.IDtmEventsOnFunctionChanged;
				// Method retrieval runs on its own thread so the DTM's notification is not blocked
				// by the DtmGetMethods round trip. The flag set above stays set until
				// GetDtmMethods clears it.
				var getDtmMethodsThread = new Thread(GetDtmMethods);
				getDtmMethodsThread.Start(dtmProxy);
				// For DTMs whose bus categories include the EthernetIP id, the calling thread
				// waits on the worker for at most 1 ms and then continues whether or not it has
				// finished.
				if (dtmProxy.BusCategories.Any(x => x.BusCategoryValue.Equals(GlobalVariables.EthernetIPId))) {
					//Allow some time to Build the filter manager before uploading projects to the hardware device
					getDtmMethodsThread.Join(1);
				}
			}
		}

		private void GetDtmMethods(object dtmProxy) {
			GetDtmMethods(dtmProxy as DtmProxy);
		}

		private void GetDtmMethods(DtmProxy dtmProxy) {
			TraceWrapper.WriteMessageToLog(traceSource, resourceManager, "IDtmEvents.OnFunctionChanged",
				dtmProxy.Name, TraceEventType.Information);

			var getMethods = FdtMethodWrapper.DtmGetMethods(dtmProxy);
			// The flag is cleared right after DtmGetMethods returns, whether or not usable methods
			// came back.
			dtmProxy.AsynchronousResponseEvent &= ~AsynchronousResponseEvent.IDtmEventsOnFunctionChanged;

			// A result of length 0 or 1 leaves the stored functions unchanged.
			if (getMethods != null && getMethods.Length > 1) {
				XmlQuickAccess.SetFunctions(dtmProxy, getMethods);
			}
		}

		#endregion
	}
}
