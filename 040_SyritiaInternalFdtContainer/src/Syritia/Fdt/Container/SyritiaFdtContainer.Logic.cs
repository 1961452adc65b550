using Syritia.Fdt.Container.Events;
using Syritia.Fdt.Container.TopologyScan;
using Syritia.Fdt.Container.TopologyScan.States;
using Syritia.Fdt.Container.XmlWrapper;
using Syritia.Internal.Fdt.Container;
using Syritia.Internal.Fdt.Container.Manager;
using Jigfdt.Fdt100;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows.Forms;

namespace Syritia.Fdt.Container
{
    /// <summary>
    ///   Portable FDT-Container Implementation
    /// </summary>
    public partial class SyritiaFdtContainer
    {
        #region Methods
        #region Paste
        /// <summary>
        /// Using the cut, copy/paste model, this is the paste request from the FDT container to the parent DTM Proxy. 
        /// As a parent DTM Proxy does not know about the significance of cut/copy requests, they only receive copy or
        /// move requests; (accompanied by the DTM Proxy instance) i.e. the FDT container handles the cut mechanism 
        /// internally through calls to RemoveFromParent with cut requests and does not request DTM Proxies to do any cut
        /// logic.
        /// </summary>
        /// <remarks>
        /// According to the FDT 1.2 specification, the following methods do not use the FDT container Service Layer.                                 
        /// DTM Proxies operating within a project must use the underlying methods (such as AddChild) to perform                     
        /// their actions rather than requesting work from the Container when the work will not be visible to the user in            
        /// the main form GUI.                                                                                                    
        /// Because we have a sandbox around our SyritiaFdtContainer and do not know which methods are visible to the user(we rely      
        /// on the calling application sending the events accordingly), we cannot see a reason as to why we shouldn't always use the 
        /// Service Layer.
        /// </remarks>
        /// <param name="nodeToAddTo">The node to paste to.</param>
        /// <param name="idTag">The identifier tag.</param>
        /// <returns>
        /// True if the paste was successful, false otherwise.
        /// </returns>
        public bool Paste(IProject nodeToAddTo, object idTag)
        {
            // This overload wraps a single tag in a list, so every paste entry point reaches
            // InternalPaste with a list.
            IList<object> idTags = new List<object>(1);

            // The null check comes before the tag is added, so a null tag is never placed in the
            // list that goes to the driver.
            if (null == idTag)
            {
                TraceWrapper.WriteMessageToLog(traceSource, resourceManager, "ArgumentNullException.IdTag", TraceEventType.Error);
                throw new ArgumentNullException("idTag");
            }

            idTags.Add(idTag);

            // Position -1 is passed when the caller gives no position; InternalPaste decides how
            // to place the node in that case.
            return this.methodExecutionManager.InvokeRequired
                       ? (bool)(this.methodExecutionManager.AddMethodQuery(InternalPaste, new object[] { nodeToAddTo, -1, idTags }) ?? false)
                       : this.InternalPaste(nodeToAddTo, -1, idTags);
        }

        /// <summary>
        /// Using the cut, copy/paste model, this is the paste request from the FDT container to the parent DTM Proxy. 
        /// As a parent DTM Proxy does not know about the significance of cut/copy requests, they only receive copy or
        /// move requests; (accompanied by the DTM Proxy instance) i.e. the FDT container handles the cut mechanism 
        /// internally through calls to RemoveFromParent with cut requests and does not request DTM Proxies to do any cut
        /// logic.
        /// </summary>
        /// <remarks>
        /// According to the FDT 1.2 specification
        /// - (appendix E.15 and appendix E.16) only the CDTM Proxy can paste to a hardware port
        ///   (known in the FDT specification as an FDT Channel).
        /// - (appendix M.9 and appendix M.10) the paste must be requested at the FDT container Service Layer.
        /// </remarks>
        /// <param name="nodeToAddTo">The node to paste to.</param>
        /// <param name="idTags">The identifier tags.</param>
        /// <returns>
        /// True if the paste was successful, false otherwise.
        /// </returns>
        /// <exception cref="System.ArgumentNullException">IdTags</exception>
        public bool Paste(IFdtChannelProxy nodeToAddTo, IList<object> idTags)
        {
            // A null list is rejected, but an empty list is let through; the position-only
            // overloads rely on that and pass an empty list on purpose.
            if (null == idTags)
            {
                TraceWrapper.WriteMessageToLog(traceSource, resourceManager, "ArgumentNullException.IdTags", TraceEventType.Error);
                throw new System.ArgumentNullException("idTags");
            }

            // This call is marshalled the same way as the other paste overloads, with position -1.
            return this.methodExecutionManager.InvokeRequired
                       ? (bool)(this.methodExecutionManager.AddMethodQuery(InternalPaste, new object[] { nodeToAddTo, -1, idTags }) ?? false)
                       : this.InternalPaste(nodeToAddTo, -1, idTags);
        }

        /// <summary>
        /// Using the cut, copy/paste model, this is the paste request from the FDT container to the parent DTM Proxy. 
        /// As a parent DTM Proxy does not know about the significance of cut/copy requests, they only receive copy or
        /// move requests; (accompanied by the DTM Proxy instance) i.e. the FDT container handles the cut mechanism 
        /// internally through calls to RemoveFromParent with cut requests and does not request DTM Proxies to do any cut
        /// logic.
        /// </summary>
        /// <remarks>
        /// According to the FDT 1.2 specification, the following methods do not use the FDT container Service Layer.                                 
        /// DTM Proxies operating within a project must use the underlying methods (such as AddChild) to perform                     
        /// their actions rather than requesting work from the Container when the work will not be visible to the user in            
        /// the main form GUI.                                                                                                    
        /// Because we have a sandbox around our SyritiaFdtContainer and do not know which methods are visible to the user(we rely      
        /// on the calling application sending the events accordingly), we cannot see a reason as to why we shouldn't always use the 
        /// Service Layer.
        /// </remarks>
        /// <param name="nodeToAddTo">The node to paste to.</param>
        /// <param name="idTags">The identifier tags.</param>
        /// <returns>
        /// True if the paste was successful, false otherwise.
        /// </returns>
        /// <exception cref="System.ArgumentNullException">IdTags</exception>
        public bool Paste(IProject nodeToAddTo, IList<object> idTags)
        {
            // A null list is rejected; an empty list reaches InternalPaste unchanged.
            if (null == idTags)
            {
                TraceWrapper.WriteMessageToLog(traceSource, resourceManager, "ArgumentNullException.IdTags", TraceEventType.Error);
                throw new System.ArgumentNullException("idTags");
            }

            return this.methodExecutionManager.InvokeRequired
                       ? (bool)(this.methodExecutionManager.AddMethodQuery(InternalPaste, new object[] { nodeToAddTo, -1, idTags }) ?? false)
                       : this.InternalPaste(nodeToAddTo, -1, idTags);
        }

        /// <summary>
        /// Using the cut, copy/paste model, this is the paste request from the FDT container to the parent DTM Proxy. 
        /// As a parent DTM Proxy does not know about the significance of cut/copy requests, they only receive copy or
        /// move requests; (accompanied by the DTM Proxy instance) i.e. the FDT container handles the cut mechanism 
        /// internally through calls to RemoveFromParent with cut requests and does not request DTM Proxies to do any cut
        /// logic.
        /// </summary>
        /// <remarks>
        /// According to the FDT 1.2 specification
        /// - (appendix E.15 and appendix E.16) only the CDTM Proxy can paste to a hardware port 
        ///   (known in the FDT specification as an FDT Channel).
        /// - (appendix M.9 and appendix M.10) the paste must be requested at the FDT container Service Layer.
        /// </remarks>
        /// <param name="nodeToAddTo">The node to paste to.</param>
        /// <param name="position">The position.</param>
        /// <returns>
        /// True if the paste was successful, false otherwise.
        /// </returns>
        public bool Paste(IFdtChannelProxy nodeToAddTo, int position)
        {
            // The position-only overload sends an empty tag list, capacity 0, so InternalPaste is
            // called with no identifier tags.
            IList<object> idTags = new List<object>(0);

            return this.methodExecutionManager.InvokeRequired
                       ? (bool)(this.methodExecutionManager.AddMethodQuery(InternalPaste, new object[] { nodeToAddTo, position, idTags }) ?? false)
                       : this.InternalPaste(nodeToAddTo, position, idTags);
        }

        /// <summary>
        /// Using the cut, copy/paste model, this is the paste request from the FDT container to the parent DTM Proxy. 
        /// As a parent DTM Proxy does not know about the significance of cut/copy requests, they only receive copy or
        /// move requests; (accompanied by the DTM Proxy instance) i.e. the FDT container handles the cut mechanism 
        /// internally through calls to RemoveFromParent with cut requests and does not request DTM Proxies to do any cut
        /// logic.
        /// </summary>
        /// <remarks>
        /// According to the FDT 1.2 specification, the following methods do not use the FDT container Service Layer.                                 
        /// DTM Proxies operating within a project must use the underlying methods (such as AddChild) to perform                     
        /// their actions rather than requesting work from the Container when the work will not be visible to the user in            
        /// the main form GUI.                                                                                                    
        /// Because we have a sandbox around our SyritiaFdtContainer and do not know which methods are visible to the user(we rely      
        /// on the calling application sending the events accordingly), we cannot see a reason as to why we shouldn't always use the 
        /// Service Layer.
        /// </remarks>
        /// <param name="nodeToAddTo">The node to paste to.</param>
        /// <param name="position">The position.</param>
        /// <returns>
        /// True if the paste was successful, false otherwise.
        /// </returns>
        public bool Paste(IProject nodeToAddTo, int position)
        {
            // The position-only overload sends an empty tag list, so InternalPaste is called with
            // no identifier tags.
            IList<object> idTags = new List<object>(0);

            return this.methodExecutionManager.InvokeRequired
                       ? (bool)(this.methodExecutionManager.AddMethodQuery(InternalPaste, new object[] { nodeToAddTo, position, idTags }) ?? false)
                       : this.InternalPaste(nodeToAddTo, position, idTags);
        }

        /// <summary>
        /// Using the cut, copy/paste model, this is the paste request from the FDT container to the parent DTM Proxy. 
        /// As a parent DTM Proxy does not know about the significance of cut/copy requests, they only receive copy or
        /// move requests; (accompanied by the DTM Proxy instance) i.e. the FDT container handles the cut mechanism 
        /// internally through calls to RemoveFromParent with cut requests and does not request DTM Proxies to do any cut
        /// logic.
        /// </summary>
        /// <remarks>
        /// According to the FDT 1.2 specification
        /// - (appendix E.15 and appendix E.16) only the CDTM Proxy can paste to a hardware port 
        ///   (known in the FDT specification as an FDT Channel).
        /// - (appendix M.9 and appendix M.10) the paste must be requested at the FDT container Service Layer.
        /// </remarks>
        /// <param name="nodeToAddTo">The node to paste to.</param>
        /// <param name="position">The position.</param>
        /// <param name="idTag">The identifier tag.</param>
        /// <returns>
        /// True if the paste was successful, false otherwise.
        /// </returns>
        public bool Paste(IFdtChannelProxy nodeToAddTo, int position, object idTag)
        {
            // The single tag is wrapped in a one-element list after the null check below.
            IList<object> idTags = new List<object>(1);

            if (null == idTag)
            {
                TraceWrapper.WriteMessageToLog(traceSource, resourceManager, "ArgumentNullException.IdTag", TraceEventType.Error);
                throw new ArgumentNullException("idTag");
            }

            idTags.Add(idTag);

            return this.methodExecutionManager.InvokeRequired
                       ? (bool)(this.methodExecutionManager.AddMethodQuery(InternalPaste, new object[] { nodeToAddTo, position, idTags }) ?? false)
                       : this.InternalPaste(nodeToAddTo, position, idTags);
        }

        /// <summary>
        /// Using the cut, copy/paste model, this is the paste request from the FDT container to the parent DTM Proxy. 
        /// As a parent DTM Proxy does not know about the significance of cut/copy requests, they only receive copy or
        /// move requests; (accompanied by the DTM Proxy instance) i.e. the FDT container handles the cut mechanism 
        /// internally through calls to RemoveFromParent with cut requests and does not request DTM Proxies to do any cut
        /// logic.
        /// </summary>
        /// <remarks>
        /// According to the FDT 1.2 specification, the following methods do not use the FDT container Service Layer.                                 
        /// DTM Proxies operating within a project must use the underlying methods (such as AddChild) to perform                     
        /// their actions rather than requesting work from the Container when the work will not be visible to the user in            
        /// the main form GUI.                                                                                                    
        /// Because we have a sandbox around our SyritiaFdtContainer and do not know which methods are visible to the user(we rely      
        /// on the calling application sending the events accordingly), we cannot see a reason as to why we shouldn't always use the 
        /// Service Layer.
        /// </remarks>
        /// <param name="nodeToAddTo">The node to paste to.</param>
        /// <param name="position">The position.</param>
        /// <param name="idTag">The identifier tag.</param>
        /// <returns>
        /// True if the paste was successful, false otherwise.
        /// </returns>
        public bool Paste(IProject nodeToAddTo, int position, object idTag)
        {
            // The single tag is wrapped in a one-element list after the null check below.
            IList<object> idTags = new List<object>(1);

            if (null == idTag)
            {
                TraceWrapper.WriteMessageToLog(traceSource, resourceManager, "ArgumentNullException.IdTag", TraceEventType.Error);
                throw new ArgumentNullException("idTag");
            }

            idTags.Add(idTag);

            return this.methodExecutionManager.InvokeRequired
                       ? (bool)(this.methodExecutionManager.AddMethodQuery(InternalPaste, new object[] { nodeToAddTo, position, idTags }) ?? false)
                       : this.InternalPaste(nodeToAddTo, position, idTags);
        }

        /// <summary>
        /// Using the cut, copy/paste model, this is the paste request from the FDT container to the parent DTM Proxy. 
        /// As a parent DTM Proxy does not know about the significance of cut/copy requests, they only receive copy or
        /// move requests; (accompanied by the DTM Proxy instance) i.e. the FDT container handles the cut mechanism 
        /// internally through calls to RemoveFromParent with cut requests and does not request DTM Proxies to do any cut
        /// logic.
        /// </summary>
        /// <remarks>
        /// According to the FDT 1.2 specification
        /// - (appendix E.15 and appendix E.16) only the CDTM Proxy can paste to a hardware port 
        ///   (known in the FDT specification as an FDT Channel).
        /// - (appendix M.9 and appendix M.10) the paste must be requested at the FDT container Service Layer.
        /// </remarks>
        /// <param name="nodeToAddTo">The node to paste to.</param>
        /// <param name="position">The position.</param>
        /// <param name="idTags">The identifier tags.</param>
        /// <returns>
        /// True if the paste was successful, false otherwise.
        /// </returns>
        /// <exception cref="System.ArgumentNullException">IdTags</exception>
        public bool Paste(IFdtChannelProxy nodeToAddTo, int position, IList<object> idTags)
        {
            // A null list is rejected; an empty list is allowed through.
            if (null == idTags)
            {
                TraceWrapper.WriteMessageToLog(traceSource, resourceManager, "ArgumentNullException.IdTags", TraceEventType.Error);
                throw new ArgumentNullException("idTags");
            }

            return this.methodExecutionManager.InvokeRequired
                       ? (bool)(this.methodExecutionManager.AddMethodQuery(InternalPaste, new object[] { nodeToAddTo, position, idTags }) ?? false)
                       : this.InternalPaste(nodeToAddTo, position, idTags);
        }

        /// <summary>
        /// Using the cut, copy/paste model, this is the paste request from the FDT container to the parent DTM Proxy. 
        /// As a parent DTM Proxy does not know about the significance of cut/copy requests, they only receive copy or
        /// move requests; (accompanied by the DTM Proxy instance) i.e. the FDT container handles the cut mechanism 
        /// internally through calls to RemoveFromParent with cut requests and does not request DTM Proxies to do any cut
        /// logic.
        /// </summary>
        /// <remarks>
        /// According to the FDT 1.2 specification, the following methods do not use the FDT container Service Layer.                                 
        /// DTM Proxies operating within a project must use the underlying methods (such as AddChild) to perform                     
        /// their actions rather than requesting work from the Container when the work will not be visible to the user in            
        /// the main form GUI.                                                                                                    
        /// Because we have a sandbox around our SyritiaFdtContainer and do not know which methods are visible to the user(we rely      
        /// on the calling application sending the events accordingly), we cannot see a reason as to why we shouldn't always use the 
        /// Service Layer.
        /// </remarks>
        /// <param name="nodeToAddTo">The node to paste to.</param>
        /// <param name="position">The position.</param>
        /// <param name="idTags">The identifier tags.</param>
        /// <returns>
        /// True if the paste was successful, false otherwise.
        /// </returns>
        /// <exception cref="System.ArgumentNullException">IdTags</exception>
        public bool Paste(IProject nodeToAddTo, int position, IList<object> idTags)
        {
            // A null list is rejected; an empty list is allowed through.
            if (null == idTags)
            {
                TraceWrapper.WriteMessageToLog(traceSource, resourceManager, "ArgumentNullException.IdTags", TraceEventType.Error);
                throw new ArgumentNullException("idTags");
            }

            return this.methodExecutionManager.InvokeRequired
                       ? (bool)(this.methodExecutionManager.AddMethodQuery(InternalPaste, new object[] { nodeToAddTo, position, idTags }) ?? false)
                       : this.InternalPaste(nodeToAddTo, position, idTags);
        }
        #endregion Paste

        #region IDtmContainerService

        /// <summary>
        /// Replaces the specified DTM proxy to be replaced.
        /// </summary>
        /// <param name="dtmProxyToBeReplaced">The DTM proxy to be replaced.</param>
        /// <param name="replacementDtmProxy">The replacement DTM proxy.</param>
        /// <returns></returns>
        /// <remarks>
        /// Best practice guidelines from FDT specification 1.2:<br />
        /// The replace method allows a DTM to replace another DTM in the same project.<br />
        /// Upon the call to IDtmContainerService.Replace, the firmware version of the target DTM must be checked. If the 
        /// firmware version does not match the firmware version of the replacement DTM, then the new DTM must be refused. 
        /// Otherwise, if the firmware version satisfies the requirements of the new DTM, the base device can be replaced 
        /// by the new DTM.
        /// </remarks>
        /// <exception cref="System.NotImplementedException">Replace</exception>
        public bool Replace(IDtmProxy dtmProxyToBeReplaced, IDtmProxy replacementDtmProxy)
        {
            // Every call throws, so no caller can use Replace to swap one proxy for another.
            throw new NotImplementedException("Replace");
        }
        #endregion IDtmContainerService

        /// <summary>
        /// Sets the name of the DTM name display pattern.
        /// </summary>
        /// <param name="dtmNameDisplayPattern">The DTM name display pattern.</param>
        /// <param name="displayBusAddress">If set to <c>true</c> [display bus address].</param>
        public void SetDtmNameDisplayPattern(DtmNameDisplayPattern dtmNameDisplayPattern, bool displayBusAddress)
        {
            this.dtmManager.SetDtmNameDisplayPattern(dtmNameDisplayPattern, displayBusAddress);
        }

        #region Events - External Applications

        #region StartExternalApp

        /// <summary>
        /// Starts the external application.
        /// </summary>
        /// <param name="dtmProxy">The DTM proxy.</param>
        /// <param name="functionCall">The function call.</param>
        /// <param name="caption">The caption.</param>
        /// <returns></returns>
        public string StartExternalApp(IDtmProxy dtmProxy, string functionCall, string caption)
        {
            string returnValue;
            if (this.methodExecutionManager.InvokeRequired)
            {
                object[] methodParameters = { dtmProxy, functionCall, caption };

                // A null result from the queue is passed through as a null string, which differs
                // from the empty string returned for a refused start.
                returnValue = (string)MethodExecutionManager.AddMethodQuery(InternalStartExternalApp, methodParameters);
            }
            else
            {
                returnValue = this.InternalStartExternalApp(dtmProxy, functionCall, caption);
            }
            return returnValue;
        }

        /// <summary>
        /// Internals the start external application.
        /// </summary>
        /// <param name="dtmProxy">The DTM proxy.</param>
        /// <param name="functionCall">The function call.</param>
        /// <param name="caption">The caption.</param>
        /// <returns></returns>
        private String InternalStartExternalApp(IDtmProxy dtmProxy, string functionCall, string caption)
        {
            // The invoke id is registered against the proxy before the driver is asked to start,
            // so the entry exists by the time the driver reports back with that id.
            var invokeId = this.invokeIdObjectManagerExternalApps.CreateInvokeIdForNewEntry(dtmProxy);

            // When the driver refuses the start, the registration is removed again and an empty
            // string is returned, so callers treat an empty result as "not started" and no stale
            // id is left behind.
            if (!FdtMethodWrapper.DtmApplicationStartApplication(dtmProxy as DtmProxy, invokeId, functionCall, caption))
            {
                this.invokeIdObjectManagerExternalApps.Remove(invokeId);
                invokeId = String.Empty;
            }
            return invokeId;
        }

        /// <summary>
        /// Internals the start external application.
        /// </summary>
        /// <param name="methodParameters">The method parameters.</param>
        /// <returns></returns>
        private object InternalStartExternalApp(object[] methodParameters)
        {
            // Parameters are read by position, in the order StartExternalApp packs them: proxy,
            // function call, caption. A wrong type becomes null through the as-cast instead of
            // throwing.
            var dtmProxy = methodParameters[0] as IDtmProxy;
            var functionCall = methodParameters[1] as string;
            var caption = methodParameters[2] as string;

            return this.InternalStartExternalApp(dtmProxy, functionCall, caption);
        }
        #endregion StartExternalApp

        #region EndExternalApp
        /// <summary>
        /// Ends the external application.
        /// </summary>
        /// <param name="invokeId">The invoke id.</param>
        /// <returns></returns>
        public bool EndExternalApp(String invokeId)
        {
            // Invoke ids are stored and compared in lower case, so the caller's id is normalised
            // before it is marshalled or looked up; a null id throws NullReferenceException here
            // rather than returning false.
            invokeId = invokeId.ToLower();

            bool returnValue;
            if (this.methodExecutionManager.InvokeRequired)
            {
                object[] methodParameters = { invokeId };

                // A null result from the queue counts as a failed end.
                returnValue = (bool)(MethodExecutionManager.AddMethodQuery(InternalEndExternalApp, methodParameters) ?? false);
            }
            else
            {
                returnValue = this.InternalEndExternalApp(invokeId);
            }
            return returnValue;
        }

        /// <summary>
        /// Internals the end external application.
        /// </summary>
        /// <param name="invokeId">The invoke id.</param>
        /// <returns></returns>
        private bool InternalEndExternalApp(String invokeId)
        {
            bool returnValue = false;

            // Unknown or already ended ids return false without contacting any driver.
            if (this.invokeIdObjectManagerExternalApps.ContainsInvokeId(invokeId))
            {
                // GetRemovedValue takes the proxy out of the table before the exit call, so the id
                // is consumed even when the driver reports failure and a second EndExternalApp
                // with the same id returns false.
                returnValue = FdtMethodWrapper.DtmApplicationExitApplication(this.invokeIdObjectManagerExternalApps.GetRemovedValue(invokeId) as IDtmProxy as DtmProxy, invokeId);
            }
            return returnValue;
        }

        /// <summary>
        /// Internals the end external application.
        /// </summary>
        /// <param name="methodParameters">The method parameters.</param>
        /// <returns></returns>
        private object InternalEndExternalApp(object[] methodParameters)
        {
            // The id arrives here already lowered by EndExternalApp.
            var invokeId = methodParameters[0] as String;

            return this.InternalEndExternalApp(invokeId);
        }
        #endregion EndExternalApp

        #region CloseUIControl

        #region CloseUIControl
        /// <summary>
        ///   Closes the specified UI control.
        /// </summary>
        /// <param name="invokeId">The invoke id.</param>
        /// <returns>
        ///   Whether the closing was successful or not.
        /// </returns>
        public bool CloseUIControl(String invokeId)
        {
            return this.CloseUIControl(invokeId, true);
        }

        /// <summary>
        /// Closes the user interface control.
        /// </summary>
        /// <param name="invokeId">The invoke id.</param>
        /// <param name="executeClose">if set to <c>true</c> [execute close].</param>
        /// <returns>Whether the closing was successful or not.</returns>
        public bool CloseUIControl(String invokeId, bool executeClose)
        {
            bool? returnValue;

            if (this.methodExecutionManager.InvokeRequired)
            {
                object[] methodParameters = { invokeId, executeClose };
                // A null result from the queued call is read as false, so returnValue always has a
                // value when it is read below.
                returnValue = (bool?)(this.methodExecutionManager.AddMethodQuery(InternalCloseUIControl, methodParameters) ?? false);
            }
            else
            {
                returnValue = this.InternalCloseUIControl(invokeId, executeClose);
            }

            // Only a successful close is recorded; a failed close leaves both collections
            // untouched.
            if (returnValue == true)
            {
                // An id already in alreadyClosedControlInvokeIds is not recorded again; instead it
                // is taken out of that set, so each pre-registered close is consumed exactly once.
                if (!this.alreadyClosedControlInvokeIds.Contains(invokeId))
                {
                    // The key check keeps a repeated successful close of the same id from throwing
                    // on a duplicate key.
                    if (!this.closedUIControlInvokeIdResultTable.ContainsKey(invokeId))
                    {
                        this.closedUIControlInvokeIdResultTable.Add(invokeId, returnValue.Value);
                    }
                }
                else
                {
                    this.alreadyClosedControlInvokeIds.Remove(invokeId);
                }
            }

            // The value is never null here, because the direct call returns a bool and the queued
            // call falls back to false.
            return returnValue.Value;
        }
        #endregion CloseUIControl

        #region CloseAllUiControls
        /// <summary>
        ///   Closes all user interface controls.
        /// </summary>
        /// <returns>false if any UI-control  does not accept the close request</returns>
        public bool CloseAllUiControls()
        {
            bool? returnValue;

            if (this.methodExecutionManager.InvokeRequired)
            {
                // The queued call takes one empty slot, since the target method has no parameters.
                object[] methodParameters = new object[1];
                // A null result from the queued call counts as a refused close, so the method
                // reports false.
                returnValue = (bool?)(this.methodExecutionManager.AddMethodQuery(InternalCloseAllUiControls, methodParameters) ?? false);
            }
            else
            {
                returnValue = InternalCloseAllUiControls();
            }

            return returnValue.Value;
        }
        #endregion CloseAllUiControls

        #endregion CloseUIControl
        #endregion Events - External Applications

        #region Topologyscan
        /// <summary>
        /// Starts the topology scan.
        /// </summary>
        /// <param name="dtmProxy">The DTM proxy, or CDTM for carrier device scenario</param>
        public void StartTopologyScan(IDtmProxy dtmProxy)
        {
            // The scan methods only hand the request to the topology scan manager, whose state
            // object decides whether the request is acted on.
            this.TopologyScanManager.BeginScanRequest(dtmProxy);
        }

        /// <summary>
        /// Starts the topology scan.
        /// </summary>
        /// <param name="dtmProxy">The DTM proxy.</param>
        /// <param name="fdtChannelProxy">The FDT channel proxy.</param>
        public void StartTopologyScan(IDtmProxy dtmProxy, IFdtChannelProxy fdtChannelProxy)
        {
            this.TopologyScanManager.BeginScanRequest(dtmProxy, fdtChannelProxy);
        }

        /// <summary>
        /// Gets the state of the topology scan.
        /// The state defines and controls the scan flow.
        /// </summary>
        /// <value>
        /// The state.
        /// </value>
        public IScanState TopologyScanState
        {
            // The state is read straight from the manager without marshalling.
            get { return TopologyScanManager.CurrentState; }
        }

        /// <summary>
        /// Continues the topology scan.
        /// </summary>
        public void ContinueTopologyScan()
        {
            this.TopologyScanManager.BeginContinueScan();
        }

        /// <summary>
        /// Aborts the topology scan.
        /// </summary>
        public void AbortTopologyScan()
        {
            this.TopologyScanManager.BeginAbortScan();
        }

        /// <summary>
        /// Processes the final topology scan result.
        /// </summary>
        /// <param name="scanDtm"></param>
        public void ProcessFinalTopologyScanResult(IScanDtm scanDtm)
        {
            this.TopologyScanManager.BeginProcessFinalScanResult(scanDtm);
        }
        #endregion Topologyscan

        #region DtmStateMethods
        /// <summary>
        ///   Whether the given DtmProxy is initialized and can perform Parameter-Loading and such.
        /// </summary>
        /// <param name="dtmProxy">The DtmProxy should the DTM be queried.</param>
        /// <returns>
        ///   If the given DtmProxy is initialized and can perform Parameter-Loading and such.
        /// </returns>
        public bool EnsureIsInitialized(IDtmProxy dtmProxy)
        {
            bool returnValue = false;
            if (this.methodExecutionManager.InvokeRequired)
            {
                object[] methodParameters = { dtmProxy };

                // Unlike the other queued calls, this cast has no fallback, so a null result from
                // the queue throws NullReferenceException instead of returning false.
                returnValue = (bool)this.methodExecutionManager.AddMethodQuery(InternalEnsureIsInitialized, methodParameters);
            }
            else
            {
                returnValue = this.InternalEnsureIsInitialized(dtmProxy);
            }
            return returnValue;
        }
        #endregion DtmStateMethods

        /// <summary>
        /// Starts the upload parameters.
        /// </summary>
        /// <param name="node">The node.</param>
        public void StartUploadParameters(IProjectNode node)
        {
            // Upload runs on the execution thread. When marshalled, the call is queued and its
            // result is ignored.
            if (this.methodExecutionManager.InvokeRequired)
            {
                object[] methodParameters = { node };

                this.methodExecutionManager.AddMethodQuery(InternalStartUploadParameters, methodParameters);
            }
            else
            {
                this.InternalStartUploadParameters(node);
            }
        }

        /// <summary>
        /// Aborts the upload parameters.
        /// </summary>
        public void AbortUploadParameters()
        {
            if (this.methodExecutionManager.InvokeRequired)
            {
                // An empty parameter array is queued, because the abort takes no arguments.
                object[] methodParameters = { };

                this.methodExecutionManager.AddMethodQuery(InternalAbortUploadParameters, methodParameters);
            }
            else
            {
                this.InternalAbortUploadParameters();
            }
        }

        /// <summary>
        /// Starts the download parameters.
        /// </summary>
        /// <param name="node">The node.</param>
        public void StartDownloadParameters(IProjectNode node)
        {
            // Download is marshalled the same way as upload, and its result is ignored.
            if (this.methodExecutionManager.InvokeRequired)
            {
                object[] methodParameters = { node };

                this.methodExecutionManager.AddMethodQuery(InternalStartDownloadParameters, methodParameters);
            }
            else
            {
                this.InternalStartDownloadParameters(node);
            }
        }

        /// <summary>
        /// Aborts the download parameters.
        /// </summary>
        public void AbortDownloadParameters()
        {
            if (this.methodExecutionManager.InvokeRequired)
            {
                // An empty parameter array is queued, because the abort takes no arguments.
                object[] methodParameters = { };

                this.methodExecutionManager.AddMethodQuery(InternalAbortDownloadParameters, methodParameters);
            }
            else
            {
                this.InternalAbortDownloadParameters();
            }
        }

        #region SetParametersMethods
        /// <summary>
        ///   Sets the parameters of the specified DTM proxy.
        /// </summary>
        /// <param name="dtmProxy">The DTM proxy.</param>
        /// <param name="fdtXmlDocument">The FDT XML document.</param>
        /// <returns>
        ///   Whether the parameters were set successfully.
        /// </returns>
        /// <exception cref="System.ArgumentNullException">dtmProxy</exception>
        public bool SetParameters(IDtmProxy dtmProxy, string fdtXmlDocument)
        {
            if (null == dtmProxy)
            {
                // Unlike the paste checks, this passes null as the resource manager to the trace
                // call.
                TraceWrapper.WriteMessageToLog(traceSource, null, "ArgumentNullException.dtmProxy", TraceEventType.Error);
                throw new System.ArgumentNullException("dtmProxy");
            }
            // The parameter calls run on the calling thread without marshalling, unlike the start,
            // end and close calls.
            return dtmProxy.SetParameters(fdtXmlDocument);
        }

        /// <summary>
        /// Sets the parameters.
        /// </summary>
        /// <param name="dtmProxy">The DTM proxy.</param>
        /// <param name="dtmParameters">The DTM parameters.</param>
        /// <returns>
        ///   Whether the parameters were set successfully.
        /// </returns>
        /// <exception cref="System.ArgumentNullException">dtmProxy</exception>
        public bool SetParameters(IDtmProxy dtmProxy, IDtmParameters dtmParameters)
        {
            if (null == dtmProxy)
            {
                TraceWrapper.WriteMessageToLog(traceSource, null, "ArgumentNullException.dtmProxy", TraceEventType.Error);
                throw new System.ArgumentNullException("dtmProxy");
            }
            return dtmProxy.SetParameters(dtmParameters);
        }

        /// <summary>
        ///   Sets the parameters of the specified DTM proxy.
        /// </summary>
        /// <param name="systemTag">The system tag.</param>
        /// <param name="fdtXmlDocument">The FDT XML document.</param>
        /// <returns>
        ///   Whether the parameters were set successfully.
        /// </returns>
        /// <exception cref="System.ArgumentNullException">SystemTag</exception>
        public bool SetParameters(String systemTag, string fdtXmlDocument)
        {
            if (null == systemTag)
            {
                TraceWrapper.WriteMessageToLog(traceSource, null, "ArgumentNullException.SystemTag", TraceEventType.Error);
                throw new System.ArgumentNullException("systemTag");
            }

            // A null system tag is rejected; the proxy that GetDtmProxyBySystemTag returns for an
            // unknown tag is used without a null check.
            return this.GetDtmProxyBySystemTag(systemTag).SetParameters(fdtXmlDocument);
        }

        /// <summary>
        /// Sets the parameters.
        /// </summary>
        /// <param name="systemTag">The system tag.</param>
        /// <param name="dtmParameters">The DTM parameters.</param>
        /// <returns>
        ///   Whether the parameters were set successfully.
        /// </returns>
        /// <exception cref="System.ArgumentNullException">SystemTag</exception>
        public bool SetParameters(String systemTag, IDtmParameters dtmParameters)
        {
            if (null == systemTag)
            {
                TraceWrapper.WriteMessageToLog(traceSource, null, "ArgumentNullException.SystemTag", TraceEventType.Error);
                throw new System.ArgumentNullException("systemTag");
            }

            // The proxy is looked up by system tag and used without a null check.
            return this.GetDtmProxyBySystemTag(systemTag).SetParameters(dtmParameters);
        }
        #endregion SetParametersMethods

        #region GetParametersMethods
        /// <summary>
        ///   Gets the parameters of the specified DTM proxy.
        /// </summary>
        /// <param name="dtmProxy">The DTM proxy.</param>
        /// <returns>
        ///   The parameters of the given DTM.
        /// </returns>
        /// <exception cref="System.ArgumentNullException">dtmProxy</exception>
        public IDtmParameters GetParameters(IDtmProxy dtmProxy)
        {
            if (null == dtmProxy)
            {
                TraceWrapper.WriteMessageToLog(traceSource, null, "ArgumentNullException.dtmProxy", TraceEventType.Error);
                throw new System.ArgumentNullException("dtmProxy");
            }
            return dtmProxy.GetParameters();
        }

        /// <summary>
        /// Gets the parameters.
        /// </summary>
        /// <param name="systemTag">The system tag.</param>
        /// <returns>
        ///   The parameters of the given DTM.
        /// </returns>
        /// <exception cref="System.ArgumentNullException">SystemTag</exception>
        public IDtmParameters GetParameters(String systemTag)
        {
            if (null == systemTag)
            {
                TraceWrapper.WriteMessageToLog(traceSource, null, "ArgumentNullException.SystemTag", TraceEventType.Error);
                throw new System.ArgumentNullException("systemTag");
            }

            // The proxy is looked up by system tag and used without a null check.
            return this.GetDtmProxyBySystemTag(systemTag).GetParameters();
        }
        #endregion GetParametersMethods

        #region EventProcessing
        #region Project Events
        /// <summary>
        ///   Generates the OnProjectChanged-Event.
        /// </summary>
        /// <param name="arg">
        ///   Containing the EventArgs for this Event.
        /// </param>
        protected internal virtual void OnProjectChanged(ProjectChangedEventArgs arg)
        {
            // The event field is checked for null before raising, so firing with no subscribers
            // does nothing.
            if (null != projectChanged)
            {
                projectChanged(this, arg);
            }
        }

        /// <summary>
        ///   Generates the OnProjectCreating-Event.
        /// </summary>
        /// <param name="arg">
        ///   Containing the EventArgs for this Event.
        /// </param>
        protected virtual void OnProjectCreating(ProjectCreatingEventArgs arg)
        {
            if (null != projectCreating)
            {
                projectCreating(this, arg);
            }
        }

        /// <summary>
        ///   Generates the OnProjectCreated-Event.
        /// </summary>
        /// <param name="arg">
        ///   Containing the EventArgs for this Event.
        /// </param>
        protected virtual void OnProjectCreated(ProjectCreatedEventArgs arg)
        {
            if (null != projectCreated)
            {
                projectCreated(this, arg);
            }
        }

        /// <summary>
        ///   Generates the OnProjectLoading-Event.
        /// </summary>
        /// <param name="arg">
        ///   Containing the EventArgs for this Event.
        /// </param>
        protected virtual void OnProjectLoading(ProjectLoadingEventArgs arg)
        {
            if (null != projectLoading)
            {
                projectLoading(this, arg);
            }
        }

        /// <summary>
        ///   Generates the OnProjectLoaded-Event.
        /// </summary>
        /// <param name="arg">
        ///   Containing the EventArgs for this Event.
        /// </param>
        protected virtual void OnProjectLoaded(ProjectLoadedEventArgs arg)
        {
            if (null != projectLoaded)
            {
                projectLoaded(this, arg);
            }
        }

        /// <summary>
        ///   Generates the OnProjectLoadedSilent-Event.
        /// </summary>
        /// <param name="arg">
        ///   Containing the EventArgs for this Event.
        /// </param>
        protected virtual void OnProjectLoadedSilent(ProjectLoadedEventArgs arg)
        {
            if (null != projectLoadedSilent)
            {
                projectLoadedSilent(this, arg);
            }
        }

        /// <summary>
        ///   Generates the OnProjectSaving-Event.
        /// </summary>
        /// <param name="arg">
        ///   Containing the EventArgs for this Event.
        /// </param>
        protected virtual void OnProjectSaving(ProjectSavingEventArgs arg)
        {
            if (null != projectSaving)
            {
                projectSaving(this, arg);
            }
        }

        /// <summary>
        ///   Generates the OnProjectSaved-Event.
        /// </summary>
        /// <param name="arg">
        ///   Containing the EventArgs for this Event.
        /// </param>
        protected virtual void OnProjectSaved(ProjectSavedEventArgs arg)
        {
            if (null != projectSaved)
            {
                projectSaved(this, arg);
            }
        }

        /// <summary>
        ///   Generates the OnProjectClosing-Event.
        /// </summary>
        /// <param name="arg">
        ///   Containing the EventArgs for this Event.
        /// </param>
        protected virtual void OnProjectClosing(ProjectClosingEventArgs arg)
        {
            if (null != projectClosing)
            {
                projectClosing(this, arg);
            }
        }

        /// <summary>
        ///   Generates the OnProjectClosed-Event.
        /// </summary>
        /// <param name="arg">
        ///   Containing the EventArgs for this Event.
        /// </param>
        protected virtual void OnProjectClosed(ProjectClosedEventArgs arg)
        {
            if (null != projectClosed)
            {
                projectClosed(this, arg);
            }
        }

        /// <summary>
        /// Called when [project closed silent].
        /// </summary>
        /// <param name="arg">The <see cref="Syritia.Fdt.Container.Events.ProjectClosedSilentEventArgs" /> instance containing the event data.</param>
        protected virtual void OnProjectClosedSilent(ProjectClosedSilentEventArgs arg)
        {
            if (null != projectClosedSilent)
            {
                projectClosedSilent(this, arg);
            }
        }

        /// <summary>
        ///   Generates the OnProjectVerified-Event.
        /// </summary>
        /// <param name="arg">
        ///   Containing the EventArgs for this Event.
        /// </param>
        protected virtual void OnProjectVerified(ProjectVerifiedEventArgs arg)
        {
            if (null != projectVerified)
            {
                projectVerified(this, arg);
            }
        }
        #endregion Project Events

        #region CheckpointEvents
        /// <summary>
        ///   Generates the OnTopologyChanged-Event.
        /// </summary>
        /// <param name="arg">
        ///   Containing the EventArgs for this Event.
        /// </param>
        internal virtual void OnTopologyChanged(TopologyChangedEventArgs arg)
        {
            // While delayTopologyChangedEvent is set, topology change notifications are dropped
            // instead of queued, so subscribers get no event for changes made in that period.
            if (this.delayTopologyChangedEvent)
            {
                return;
            }

            if (null != topologyChanged)
            {
                topologyChanged(this, arg);
            }
        }

        /// <summary>
        /// Called when [project node name changed].
        /// </summary>
        /// <param name="args">The <see cref="Syritia.Fdt.Container.Events.ProjectNodeNameChangedEventsArgs" /> instance containing the event data.</param>
        internal virtual void OnProjectNodeNameChanged(ProjectNodeNameChangedEventsArgs args)
        {
            // Fire an event
            if (null != this.projectNodeNameChanged)
            {
                this.projectNodeNameChanged(this, args);
            }
        }
        #endregion CheckpointEvents

        #region DTM Events
        /// <summary>
        /// Generates the OnDTMStateChangedEx-Event.
        /// </summary>
        /// <param name="arg">Containing the EventArgs for this Event.</param>
        internal virtual void OnDTMStateChangedEx(DTMStateChangedExEventArgs arg)
        {
            if (dtmStateChangedEx != null)
            {
                dtmStateChangedEx(this, arg);
            }
        }

        /// <summary>
        ///   Generates the OnDtmProxyRemoving-Event.
        /// </summary>
        /// <param name="arg">
        ///   Containing the EventArgs for this Event.
        /// </param>
        protected virtual void OnDtmProxyRemoving(CancelDtmProxyRemovingEventArgs arg)
        {
            // Removal notifications reach subscribers only when DTM controls are shown. With them
            // hidden, the event args go back unchanged, so no handler can cancel the removal.
            if (this.showDtmControls)
            {
                if (null != dtmProxyRemoving)
                {
                    dtmProxyRemoving(this, arg);
                }
            }
        }
        #endregion DTM Events

        #region TopologyScan Events
        /// <summary>
        ///   Generates the OnTopologyScanned-Event.
        /// </summary>
        /// <param name="arg">
        ///   Containing the EventArgs for this Event.
        /// </param>
        protected virtual void OnTopologyScanned(TopologyScannedEventArgs arg)
        {
            if (null != topologyScanned)
            {
                topologyScanned(this, arg);
            }
        }
        #endregion TopologyScan Events

        #region IFDTContainer Events
        /// <summary>
        ///   Generates the OnProgressChanged-Event.
        /// </summary>
        /// <param name="arg">
        ///   Containing the EventArgs for this Event.
        /// </param>
        protected virtual void OnProgressChanged(ProgressChangedEventArgs arg)
        {
            if (null != progressChanged)
            {
                progressChanged(this, arg);
            }
        }

        /// <summary>
        ///   Generates the OnProgressEnded-Event.
        /// </summary>
        /// <param name="arg">
        ///   Containing the EventArgs for this Event.
        /// </param>
        protected virtual void OnProgressEnded(ProgressChangedEventArgs arg)
        {
            if (null != progressEnded)
            {
                progressEnded(this, arg);
            }
        }

        /// <summary>
        /// Called when [marquee changed].
        /// </summary>
        /// <param name="arg">The <see cref="Syritia.Fdt.Container.Events.MarqueeChangedEventArgs" /> instance containing the event data.</param>
        public void OnMarqueeChanged(MarqueeChangedEventArgs arg)
        {
            // Fire an event
            if (null != this.marqueeChanged)
            {
                marqueeChanged(this, arg);
            }
        }


        /// <summary>
        ///   Generates the OnErrorOccurred-Event.
        /// </summary>
        /// <param name="arg">
        ///   Containing the EventArgs for this Event.
        /// </param>
        protected virtual void OnErrorOccurred(ErrorOccurredEventArgs arg)
        {
            if (null != errorOccurred)
            {
                errorOccurred(this, arg);
            }
        }

        /// <summary>
        ///   Generates the OnPrintOccurred-Event.
        /// </summary>
        /// <param name="arg">
        ///   Containing the EventArgs for this Event.
        /// </param>
        protected virtual void OnPrintOccurred(PrintOccurredEventArgs arg)
        {
            if (null != printOccurred)
            {
                printOccurred(this, arg);
            }
        }

        /// <summary>
        ///   Generates the OnError-Event.
        /// </summary>
        /// <param name="arg">
        ///   Containing the EventArgs for this Event.
        /// </param>
        protected virtual void OnError(ProgressChangedEventArgs arg)
        {
            // OnError raises the progressChanged event, not a separate error event, so error
            // reports reach progress subscribers.
            if (null != progressChanged)
            {
                progressChanged(this, arg);
            }
        }
        #endregion IFDTContainer Events

        #region DtmEvents Events
        /// <summary>
        ///   Generates the OnCatalogChanging-Event.
        /// </summary>
        /// <param name="arg">
        ///   Containing the EventArgs for this Event.
        /// </param>
        protected virtual void OnCatalogChanging(CatalogChangingEventArgs arg)
        {
            if (null != catalogChanging)
            {
                catalogChanging(this, arg);
            }
        }

        /// <summary>
        ///   Generates the OnCatalogChanged-Event.
        /// </summary>
        /// <param name="arg">
        ///   Containing the EventArgs for this Event.
        /// </param>
        protected virtual void OnCatalogChanged(CatalogChangedEventArgs arg)
        {
            if (null != catalogChanged)
            {
                catalogChanged(this, arg);
            }
        }

        /// <summary>
        ///   Generates the OnCatalogUpdating-Event.
        /// </summary>
        /// <param name="arg">
        ///   Containing the EventArgs for this Event.
        /// </param>
        protected virtual void OnCatalogUpdating(CatalogUpdatingEventArgs arg)
        {
            if (null != catalogUpdating)
            {
                catalogUpdating(this, arg);
            }
        }

        /// <summary>
        ///   Generates the OnCatalogUpdated-Event.
        /// </summary>
        /// <param name="arg">
        ///   Containing the EventArgs for this Event.
        /// </param>
        protected virtual void OnCatalogUpdated(CatalogUpdatedEventArgs arg)
        {
            if (null != catalogUpdated)
            {
                catalogUpdated(this, arg);
            }
        }


        /// <summary>
        ///   Generates the OnUserDialogOpening-Event.
        /// </summary>
        /// <param name="arg">
        ///   Containing the EventArgs for this Event.
        /// </param>
        protected virtual bool OnUserDialogOpening(UserDialogOpeningEventArgs arg)
        {
            // The handler's result decides the outcome. With no subscriber the method returns
            // false.
            if (null != userDialogOpening)
            {
                return userDialogOpening(this, arg);
            }

            return false;
        }

        /// <summary>
        ///   Generates the OnShowModalDialog-Event.
        /// </summary>
        /// <param name="arg">
        ///   Containing the EventArgs for this Event.
        /// </param>
        protected virtual void OnShowModalDialog(ShowModalDialogEventArgs arg)
        {
            if (null != showModalDialog)
            {
                showModalDialog(this, arg);
            }
        }
        #endregion DtmEvents Events

        #region FdtActiveX Events
        /// <summary>
        ///   Generates the OnActiveXControlOpened-Event.
        /// </summary>
        /// <param name="arg">
        ///   Containing the EventArgs for this Event.
        /// </param>
        protected virtual void OnActiveXControlOpened(ActiveXControlOpenedEventArgs arg)
        {
            if (null != activeXControlOpened)
            {
                activeXControlOpened(this, arg);
            }
        }

        /// <summary>
        ///   Generates the OnActiveXControlPreOpen-Event.
        /// </summary>
        /// <param name="arg">
        ///   Containing the EventArgs for this Event.
        /// </param>
        protected virtual void OnActiveXControlPreOpen(ActiveXControlPreOpenEventArgs arg)
        {
            if (null != activeXControlPreOpen)
            {
                activeXControlPreOpen(this, arg);
            }
        }

        /// <summary>
        ///   Generates the OnActiveXControlClosing-Event.
        /// </summary>
        /// <param name="arg">
        ///   Containing the EventArgs for this Event.
        /// </param>
        protected virtual void OnActiveXControlClosing(ActiveXControlClosingEventArgs arg)
        {
            if (null != activeXControlClosing)
            {
                activeXControlClosing(this, arg);
            }
        }

        /// <summary>
        ///   Generates the OnActiveXControlClosed-Event.
        /// </summary>
        /// <param name="arg">
        ///   Containing the EventArgs for this Event.
        /// </param>
        protected virtual void OnActiveXControlClosed(ActiveXControlClosedEventArgs arg)
        {
            if (null != activeXControlClosed)
            {
                activeXControlClosed(this, arg);
            }
        }
        #endregion FdtActiveX Events

        #region AuditTrail Events
        /// <summary>
        ///   Generates the OnAuditTrailTransactionStarting-Event.
        /// </summary>
        /// <param name="arg">
        ///   Containing the EventArgs for this Event.
        /// </param>
        protected virtual void OnAuditTrailTransactionStarting(AuditTrailTransactionStartingEventArgs arg)
        {
            if (null != auditTrailTransactionStarting)
            {
                auditTrailTransactionStarting(this, arg);
            }
        }

        /// <summary>
        ///   Generates the OnAuditTrailTransactionEnded-Event.
        /// </summary>
        /// <param name="arg">
        ///   Containing the EventArgs for this Event.
        /// </param>
        protected virtual void OnAuditTrailTransactionEnded(AuditTrailTransactionEndedEventArgs arg)
        {
            if (null != auditTrailTransactionEnded)
            {
                auditTrailTransactionEnded(this, arg);
            }
        }

        /// <summary>
        ///   Generates the OnAuditTrailLogEntryIssued-Event.
        /// </summary>
        /// <param name="arg">
        ///   Containing the EventArgs for this Event.
        /// </param>
        protected virtual void OnAuditTrailLogEntryIssued(AuditTrailLogEntryIssuedEventArgs arg)
        {
            if (null != auditTrailLogEntryIssued)
            {
                auditTrailLogEntryIssued(this, arg);
            }
        }
        #endregion AuditTrail Events

        #region IDtmSingleDeviceDataAccessEvents Events
        /// <summary>
        ///   Generates the OnSingleDeviceItemListResponse-Event.
        /// </summary>
        /// <param name="arg">
        ///   Containing the EventArgs for this Event.
        /// </param>
        protected virtual void OnSingleDeviceItemListResponse(SingleDeviceItemListResponseEventArgs arg)
        {
            if (null != singleDeviceItemListResponse)
            {
                singleDeviceItemListResponse(this, arg);
            }
        }

        /// <summary>
        ///   Generates the OnSingleDeviceItemListChanged-Event.
        /// </summary>
        /// <param name="arg">
        ///   Containing the EventArgs for this Event.
        /// </param>
        protected virtual void OnSingleDeviceItemListChanged(SingleDeviceItemListChangedEventArgs arg)
        {
            if (null != singleDeviceItemListChanged)
            {
                singleDeviceItemListChanged(this, arg);
            }
        }

        /// <summary>
        ///   Generates the OnSingleDeviceReadResponse-Event.
        /// </summary>
        /// <param name="arg">
        ///   Containing the EventArgs for this Event.
        /// </param>
        protected virtual void OnSingleDeviceReadResponse(SingleDeviceReadResponseEventArgs arg)
        {
            if (null != singleDeviceReadResponse)
            {
                singleDeviceReadResponse(this, arg);
            }
        }

        /// <summary>
        ///   Generates the OnSingleDeviceWriteResponse-Event.
        /// </summary>
        /// <param name="arg">
        ///   Containing the EventArgs for this Event.
        /// </param>
        protected virtual void OnSingleDeviceWriteResponse(SingleDeviceWriteResponseEventArgs arg)
        {
            if (null != singleDeviceWriteResponse)
            {
                singleDeviceWriteResponse(this, arg);
            }
        }
        #endregion IDtmSingleDeviceDataAccessEvents Events

        #region IDtmSingleInstanceDataAccessEvents Events
        /// <summary>
        ///   Generates the OnSingleInstanceItemListChanged-Event.
        /// </summary>
        /// <param name="arg">
        ///   Containing the EventArgs for this Event.
        /// </param>
        protected virtual void OnSingleInstanceItemListChanged(SingleInstanceItemListChangedEventArgs arg)
        {
            if (null != singleInstanceItemListChanged)
            {
                singleInstanceItemListChanged(this, arg);
            }
        }
        #endregion IDtmSingleInstanceDataAccessEvents Events

        #region IDtmEvents2 Events
        /// <summary>
        ///   Generates the OnDtmEvents2StateChanged-Event.
        /// </summary>
        /// <param name="arg">
        ///   Containing the EventArgs for this Event.
        /// </param>
        protected virtual void OnDtmEvents2StateChanged(DtmEvents2StateChangedEventArgs arg)
        {
            if (null != dtmEvents2StateChanged)
            {
                dtmEvents2StateChanged(this, arg);
            }
        }
        #endregion IDtmEvents2 Events

        #region IFdtActiveXEvents2 Events
        /// <summary>
        /// Generates the OnFdtActiveXOpenDialog-Event.
        /// </summary>
        /// <param name="arg">Containing the EventArgs for this Event.</param>
        protected virtual void OnFdtActiveXOpenDialog(ActiveXOpenDialogRequestEventArgs arg)
        {
            if (null != fdtActiveX2OpenDialog)
            {
                fdtActiveX2OpenDialog(this, arg);
            }
        }

        /// <summary>
        /// Called when [FDT active x open dialog channel].
        /// </summary>
        /// <param name="arg">The <see cref="Syritia.Fdt.Container.Events.ActiveXOpenDialogChannelEventArgs"/> instance containing the event data.</param>
        protected virtual void OnFdtActiveXOpenDialogChannel(ActiveXOpenDialogChannelEventArgs arg)
        {
            // With no subscriber the open-dialog-channel request is dropped silently.
            if (fdtActiveX2OpenDialogChannel != null)
                fdtActiveX2OpenDialogChannel(this, arg);
        }

        /// <summary>
        /// Called when [FDT active x open channel].
        /// </summary>
        /// <param name="arg">The <see cref="Syritia.Fdt.Container.Events.ActiveXOpenChannelRequestEventArgs"/> instance containing the event data.</param>
        protected virtual void OnFdtActiveXOpenChannel(ActiveXOpenChannelRequestEventArgs arg)
        {
            if (fdtActiveX2OpenChannel != null)
                fdtActiveX2OpenChannel(this, arg);
        }

        /// <summary>
        /// Called when [FDT active x close channel].
        /// </summary>
        /// <param name="arg">The <see cref="Syritia.Fdt.Container.Events.ActiveXCloseChannelRequestEventArgs"/> instance containing the event data.</param>
        protected virtual void OnFdtActiveXCloseChannel(ActiveXCloseChannelRequestEventArgs arg)
        {
            if (fdtActiveX2CloseChannel != null)
                fdtActiveX2CloseChannel(this, arg);
        }
        #endregion IFdtActiveXEvents2 Events
        #endregion EventProcessing
        #endregion Methods
    }
}
