/*
 * Exposes the container's public operations on its tree of DTM proxies: adding, removing, moving
 * and copying a child under a channel proxy or a project, plus cut, copy and paste. Each public
 * overload is a thin wrapper that fills in the inputs the caller left out and forwards to one
 * internal method per operation. A missing position becomes -1, and tags become an empty list, a
 * one-element list or the caller's own list. Each wrapper then checks
 * methodExecutionManager.InvokeRequired. If it is set, the arguments are packed into an object
 * array and passed with the internal method to AddMethodQuery; otherwise the internal method runs
 * directly, and a null result on the AddMethodQuery path comes back as false. RemoveChild alone
 * first calls OnDtmProxyRemoving, whose event args can cancel the removal.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Resources;
using Syritia.Internal.Fdt.Container;
using Syritia.Internal.Fdt.Container.Manager;
using Jigfdt.Fdt100;
using Jigfdt.FdtFa;

namespace Syritia.Fdt.Container
{
    /// <summary>
    /// This is the SYRITIA FDT container
    /// </summary>
    public partial class SyritiaFdtContainer : ISyritiaFdtContainer,
        IDisposable,
        IDtmAuditTrailEvents,
        IDtmEvents,
        IDtmEvents2,
        IDtmScanEvents,
        IDtmSingleDeviceDataAccessEvents,
        IDtmSingleInstanceDataAccessEvents,
        IFdtActiveX,
        IFdtActiveX2,
        IFdtContainer,
        IFdtDialog,
        IFdtProcessImageEvents,
        IFdtFaProcessImageControl,
        IFdtFaEvents,
        IFdtTopology,
        IFieldbusInfo
    {

        /// <summary>
        /// Adds child under a channel proxy with the caller's tag list and no position, so -1 is
        /// what InternalAddChild receives. An empty list is accepted and forwarded as is; only a
        /// null list is refused. Parent and child are forwarded without checks in this method.
        /// </summary>
        public bool AddChild(IFdtChannelProxy parent, IDtmProxy child, IList<object> idTags)
        {
            // The message is written to the trace log through the resource key before the throw. A
            // rejected call therefore leaves a log entry even when the caller catches the
            // ArgumentNullException.
            if (idTags == null)
            {
                TraceWrapper.WriteMessageToLog(traceSource, resourceManager, "ArgumentNullException.IdTags", TraceEventType.Error);
                throw new ArgumentNullException("idTags");
            }

            bool? retVal;
            // InvokeRequired picks the route. True sends the call through AddMethodQuery and false
            // runs InternalAddChild inline on the calling thread. Both routes carry the same four
            // values.
            if (methodExecutionManager.InvokeRequired)
            {
                // The array order (parent, child, position, tags) matches the argument order of
                // the direct call below, and InternalAddChild is the method handed over with it.
                // Reordering either side would hand the values to the wrong parameters on this
                // path.
                object[] methodParams = { parent, child, -1, idTags };
                // AddMethodQuery returns object. Unboxing it to bool? gives the value for a boxed
                // bool and null for null, and throws InvalidCastException for any other type.
                retVal = (bool?)methodExecutionManager.AddMethodQuery(InternalAddChild, methodParams);
                // A null result is turned into false here, so retVal.Value at the end never throws
                // and the caller only ever sees true or false.
                if (!retVal.HasValue)
                {
                    retVal = false;
                }
            }
            else
            {
                retVal = InternalAddChild(parent, child, -1, idTags);
            }

            return retVal.Value;
        }

        /// <summary>
        /// Project-parent twin of the overload above: the same null check on the tag list and the
        /// same position of -1, with an IProject as the parent.
        /// </summary>
        public bool AddChild(IProject parent, IDtmProxy child, IList<object> idTags)
        {
            if (idTags == null)
            {
                TraceWrapper.WriteMessageToLog(traceSource, resourceManager, "ArgumentNullException.IdTags", TraceEventType.Error);
                throw new ArgumentNullException("idTags");
            }

            bool? retVal;
            if (methodExecutionManager.InvokeRequired)
            {
                // No position is taken by this overload either, so -1 is packed in the same slot
                // the direct call uses.
                object[] methodParams = { parent, child, -1, idTags };
                retVal = (bool?)methodExecutionManager.AddMethodQuery(InternalAddChild, methodParams);
                if (!retVal.HasValue)
                {
                    retVal = false;
                }
            }
            else
            {
                retVal = InternalAddChild(parent, child, -1, idTags);
            }

            return retVal.Value;
        }

        /// <summary>
        /// Position-only overload. It creates an empty tag list, so InternalAddChild never gets
        /// null for the tags. Example: AddChild(channel, dtm, 2) runs InternalAddChild(channel,
        /// dtm, 2, empty list) on either route.
        /// </summary>
        public bool AddChild(IFdtChannelProxy parent, IDtmProxy child, int position)
        {
            IList<object> idTags = new List<object>(0);

            bool? retVal;
            if (methodExecutionManager.InvokeRequired)
            {
                // The position is boxed into the array as an int next to the empty list. The
                // direct call below passes the same two values unboxed.
                object[] methodParams = { parent, child, position, idTags };
                retVal = (bool?)methodExecutionManager.AddMethodQuery(InternalAddChild, methodParams);
                if (!retVal.HasValue)
                {
                    retVal = false;
                }
            }
            else
            {
                retVal = InternalAddChild(parent, child, position, idTags);
            }
            return retVal.Value;
        }

        /// <summary>
        /// Project-parent form of the position-only overload: an empty tag list, the caller's
        /// position, and the same routing and null-to-false handling.
        /// </summary>
        public bool AddChild(IProject parent, IDtmProxy child, int position)
        {
            IList<object> idTags = new List<object>(0);

            bool? retVal;
            if (methodExecutionManager.InvokeRequired)
            {
                object[] methodParams = { parent, child, position, idTags };
                retVal = (bool?)methodExecutionManager.AddMethodQuery(InternalAddChild, methodParams);
                if (!retVal.HasValue)
                {
                    retVal = false;
                }
            }
            else
            {
                retVal = InternalAddChild(parent, child, position, idTags);
            }
            return retVal.Value;
        }

        /// <summary>
        /// Single-tag overload that wraps idTag in a one-element list. Example: AddChild(channel,
        /// dtm, 0, t) ends as InternalAddChild(channel, dtm, 0, list holding t). A null tag throws
        /// instead of being stored, so this path never puts null into the list.
        /// </summary>
        public bool AddChild(IFdtChannelProxy parent, IDtmProxy child, int position, object idTag)
        {
            IList<object> idTags = new List<object>(1);
            // The list is created before this check, but nothing is added to it unless the tag is
            // non-null.
            if (idTag == null)
            {
                TraceWrapper.WriteMessageToLog(traceSource, resourceManager, "ArgumentNullException.IdTag", TraceEventType.Error);
                throw new ArgumentNullException("idTag");
            }
            idTags.Add(idTag);

            bool? retVal;
            if (methodExecutionManager.InvokeRequired)
            {
                object[] methodParams = { parent, child, position, idTags };
                retVal = (bool?)methodExecutionManager.AddMethodQuery(InternalAddChild, methodParams);
                if (!retVal.HasValue)
                {
                    retVal = false;
                }
            }
            else
            {
                retVal = InternalAddChild(parent, child, position, idTags);
            }

            return retVal.Value;
        }

        /// <summary>
        /// Project-parent single-tag overload: a null tag is logged and throws, otherwise the
        /// one-element list goes to InternalAddChild with the caller's position.
        /// </summary>
        public bool AddChild(IProject parent, IDtmProxy child, int position, object idTag)
        {
            IList<object> idTags = new List<object>(1);
            if (idTag == null)
            {
                TraceWrapper.WriteMessageToLog(traceSource, resourceManager, "ArgumentNullException.IdTag", TraceEventType.Error);
                throw new ArgumentNullException("idTag");
            }
            idTags.Add(idTag);

            bool? retVal;
            if (methodExecutionManager.InvokeRequired)
            {
                // Same four-slot layout as every AddChild overload, so the method handed to
                // AddMethodQuery receives its arguments in the same order whichever overload was
                // called.
                object[] methodParams = { parent, child, position, idTags };
                retVal = (bool?)methodExecutionManager.AddMethodQuery(InternalAddChild, methodParams);
                if (!retVal.HasValue)
                {
                    retVal = false;
                }
            }
            else
            {
                retVal = InternalAddChild(parent, child, position, idTags);
            }

            return retVal.Value;
        }

        /// <summary>
        /// Fullest channel overload: the caller's position and list are forwarded unchanged. The
        /// other channel AddChild overloads build these same four values themselves.
        /// </summary>
        public bool AddChild(IFdtChannelProxy parent, IDtmProxy child, int position, IList<object> idTags)
        {
            if (idTags == null)
            {
                TraceWrapper.WriteMessageToLog(traceSource, resourceManager, "ArgumentNullException.IdTags", TraceEventType.Error);
                // The parameter name passed to the exception matches this overload's idTags
                // parameter, which is what a caller inspecting ArgumentNullException.ParamName
                // will see.
                throw new ArgumentNullException("idTags");
            }

            bool? retVal;
            if (methodExecutionManager.InvokeRequired)
            {
                object[] methodParams = { parent, child, position, idTags };
                retVal = (bool?)methodExecutionManager.AddMethodQuery(InternalAddChild, methodParams);
                if (!retVal.HasValue)
                {
                    retVal = false;
                }
            }
            else
            {
                retVal = InternalAddChild(parent, child, position, idTags);
            }

            return retVal.Value;
        }

        /// <summary>
        /// Fullest project overload: the caller's position and tag list go straight to
        /// InternalAddChild once the list is known to be non-null.
        /// </summary>
        public bool AddChild(IProject parent, IDtmProxy child, int position, IList<object> idTags)
        {
            if (idTags == null)
            {
                TraceWrapper.WriteMessageToLog(traceSource, resourceManager, "ArgumentNullException.IdTags", TraceEventType.Error);
                throw new ArgumentNullException("idTags");
            }

            bool? retVal;
            if (methodExecutionManager.InvokeRequired)
            {
                object[] methodParams = { parent, child, position, idTags };
                retVal = (bool?)methodExecutionManager.AddMethodQuery(InternalAddChild, methodParams);
                if (!retVal.HasValue)
                {
                    retVal = false;
                }
            }
            else
            {
                retVal = InternalAddChild(parent, child, position, idTags);
            }

            return retVal.Value;
        }

        /// <summary>
        /// Removal calls OnDtmProxyRemoving before anything else, so a handler can veto it by
        /// setting Cancel. A vetoed removal returns true and InternalRemoveChild is never called,
        /// so callers cannot tell a cancel from a successful removal by the result.
        /// </summary>
        public bool RemoveChild(IDtmProxy child)
        {
            bool? retVal;
            // The event args wrap the child being removed so handlers can see which proxy is about
            // to go.
            var removingEventArgs = new CancelDtmProxyRemovingEventArgs(child);
            // This call happens on the calling thread, before the InvokeRequired check. Handlers
            // therefore run even when the removal itself is routed through AddMethodQuery.
            OnDtmProxyRemoving(removingEventArgs);

            // Cancel is read only after the call returns, so only handlers that set it during
            // OnDtmProxyRemoving affect the outcome.
            if (removingEventArgs.Cancel)
            {
                // A cancel is recorded only as a verbose debug trace, not as an error.
                TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, "SyritiaFdtContainer.Remove Child.Canceled", TraceEventType.Verbose);
                retVal = true;
            }
            else if (methodExecutionManager.InvokeRequired)
            {
                // Only the child is packed: removal takes no parent, position or tags, unlike the
                // add, move and copy paths.
                object[] methodParams = { child };
                retVal = (bool?)methodExecutionManager.AddMethodQuery(InternalRemoveChild, methodParams);
                if (!retVal.HasValue)
                {
                    retVal = false;
                }
            }
            else
            {
                retVal = InternalRemoveChild(child);
            }

            return retVal.Value;
        }

        /// <summary>
        /// Moves child under a new channel parent with no position (-1) and no tags (an empty
        /// list). The routing is the same as for AddChild, but the target is InternalMoveChild.
        /// </summary>
        public bool MoveChild(IFdtChannelProxy newParent, IDtmProxy child)
        {
            IList<object> idTags = new List<object>(0);

            bool? retVal;
            if (methodExecutionManager.InvokeRequired)
            {
                // Parameter order mirrors the direct InternalMoveChild call below: new parent,
                // child, position, tags.
                object[] methodParams = { newParent, child, -1, idTags };
                retVal = (bool?)methodExecutionManager.AddMethodQuery(InternalMoveChild, methodParams);
                if (!retVal.HasValue)
                {
                    retVal = false;
                }
            }
            else
            {
                retVal = InternalMoveChild(newParent, child, -1, idTags);
            }
            return retVal.Value;
        }

        /// <summary>
        /// Project-parent form: -1 and an empty list, forwarded to InternalMoveChild on either
        /// route.
        /// </summary>
        public bool MoveChild(IProject newParent, IDtmProxy child)
        {
            IList<object> idTags = new List<object>(0);

            bool? retVal;
            if (methodExecutionManager.InvokeRequired)
            {
                object[] methodParams = { newParent, child, -1, idTags };
                retVal = (bool?)methodExecutionManager.AddMethodQuery(InternalMoveChild, methodParams);
                if (!retVal.HasValue)
                {
                    retVal = false;
                }
            }
            else
            {
                retVal = InternalMoveChild(newParent, child, -1, idTags);
            }
            return retVal.Value;
        }

        /// <summary>
        /// Single-tag move with no position. Unlike its siblings, the result here is a plain bool.
        /// </summary>
        public bool MoveChild(IFdtChannelProxy newParent, IDtmProxy child, object idTag)
        {
            IList<object> idTags = new List<object>(1);
            if (idTag == null)
            {
                TraceWrapper.WriteMessageToLog(traceSource, resourceManager, "ArgumentNullException.IdTag", TraceEventType.Error);
                throw new ArgumentNullException("idTag");
            }
            idTags.Add(idTag);

            bool retVal;
            if (methodExecutionManager.InvokeRequired)
            {
                object[] methodParams = { newParent, child, -1, idTags };
                // The cast binds before ??, so a boxed true or false passes through and a null
                // result becomes false. This gives the same outcome as the HasValue check used in
                // the other overloads.
                retVal = (bool?)methodExecutionManager.AddMethodQuery(InternalMoveChild, methodParams) ?? false;
            }
            else
            {
                retVal = InternalMoveChild(newParent, child, -1, idTags);
            }
            return retVal;
        }

        /// <summary>
        /// Project-parent single-tag move: the tag is wrapped in a one-element list and the
        /// position is fixed at -1.
        /// </summary>
        public bool MoveChild(IProject newParent, IDtmProxy child, object idTag)
        {
            IList<object> idTags = new List<object>(1);
            if (idTag == null)
            {
                TraceWrapper.WriteMessageToLog(traceSource, resourceManager, "ArgumentNullException.IdTag", TraceEventType.Error);
                throw new ArgumentNullException("idTag");
            }
            idTags.Add(idTag);

            bool? retVal;
            if (methodExecutionManager.InvokeRequired)
            {
                object[] methodParams = { newParent, child, -1, idTags };
                retVal = (bool?)methodExecutionManager.AddMethodQuery(InternalMoveChild, methodParams);
                if (!retVal.HasValue)
                {
                    retVal = false;
                }
            }
            else
            {
                retVal = InternalMoveChild(newParent, child, -1, idTags);
            }

            return retVal.Value;
        }

        /// <summary>
        /// Tag-list move without a position: a null list is logged and throws, while an empty list
        /// is valid and forwarded unchanged.
        /// </summary>
        public bool MoveChild(IFdtChannelProxy newParent, IDtmProxy child, IList<object> idTags)
        {
            if (idTags == null)
            {
                TraceWrapper.WriteMessageToLog(traceSource, resourceManager, "ArgumentNullException.IdTags", TraceEventType.Error);
                throw new ArgumentNullException("idTags");
            }

            bool? retVal;
            if (methodExecutionManager.InvokeRequired)
            {
                object[] methodParams = { newParent, child, -1, idTags };
                retVal = (bool?)methodExecutionManager.AddMethodQuery(InternalMoveChild, methodParams);
                if (!retVal.HasValue)
                {
                    retVal = false;
                }
            }
            else
            {
                retVal = InternalMoveChild(newParent, child, -1, idTags);
            }

            return retVal.Value;
        }

        /// <summary>
        /// Project-parent tag-list move: the caller's list and a position of -1 reach
        /// InternalMoveChild.
        /// </summary>
        public bool MoveChild(IProject newParent, IDtmProxy child, IList<object> idTags)
        {
            if (idTags == null)
            {
                TraceWrapper.WriteMessageToLog(traceSource, resourceManager, "ArgumentNullException.IdTags", TraceEventType.Error);
                throw new ArgumentNullException("idTags");
            }

            bool? retVal;
            if (methodExecutionManager.InvokeRequired)
            {
                object[] methodParams = { newParent, child, -1, idTags };
                retVal = (bool?)methodExecutionManager.AddMethodQuery(InternalMoveChild, methodParams);
                if (!retVal.HasValue)
                {
                    retVal = false;
                }
            }
            else
            {
                retVal = InternalMoveChild(newParent, child, -1, idTags);
            }

            return retVal.Value;
        }

        /// <summary>
        /// Position without tags. Example: MoveChild(channel, dtm, 3) runs
        /// InternalMoveChild(channel, dtm, 3, empty list).
        /// </summary>
        public bool MoveChild(IFdtChannelProxy newParent, IDtmProxy child, int position)
        {
            IList<object> idTags = new List<object>(0);

            bool? retVal;
            if (methodExecutionManager.InvokeRequired)
            {
                object[] methodParams = { newParent, child, position, idTags };
                retVal = (bool?)methodExecutionManager.AddMethodQuery(InternalMoveChild, methodParams);
                if (!retVal.HasValue)
                {
                    retVal = false;
                }
            }
            else
            {
                retVal = InternalMoveChild(newParent, child, position, idTags);
            }
            return retVal.Value;
        }

        /// <summary>
        /// Project-parent position-only move: the position is kept and an empty tag list is
        /// supplied.
        /// </summary>
        public bool MoveChild(IProject newParent, IDtmProxy child, int position)
        {
            IList<object> idTags = new List<object>(0);

            bool? retVal;
            if (methodExecutionManager.InvokeRequired)
            {
                object[] methodParams = { newParent, child, position, idTags };
                retVal = (bool?)methodExecutionManager.AddMethodQuery(InternalMoveChild, methodParams);
                if (!retVal.HasValue)
                {
                    retVal = false;
                }
            }
            else
            {
                retVal = InternalMoveChild(newParent, child, position, idTags);
            }
            return retVal.Value;
        }

        /// <summary>
        /// Move with both a position and a single tag. Example: MoveChild(channel, dtm, 1, t)
        /// becomes InternalMoveChild(channel, dtm, 1, list holding t).
        /// </summary>
        public bool MoveChild(IFdtChannelProxy newParent, IDtmProxy child, int position, object idTag)
        {
            IList<object> idTags = new List<object>(1);
            if (idTag == null)
            {
                TraceWrapper.WriteMessageToLog(traceSource, resourceManager, "ArgumentNullException.IdTag", TraceEventType.Error);
                throw new ArgumentNullException("idTag");
            }
            idTags.Add(idTag);

            bool? retVal;
            if (methodExecutionManager.InvokeRequired)
            {
                object[] methodParams = { newParent, child, position, idTags };
                retVal = (bool?)methodExecutionManager.AddMethodQuery(InternalMoveChild, methodParams);
                if (!retVal.HasValue)
                {
                    retVal = false;
                }
            }
            else
            {
                retVal = InternalMoveChild(newParent, child, position, idTags);
            }

            return retVal.Value;
        }

        /// <summary>
        /// Project-parent form of the position-and-tag move, with the same null-tag rejection
        /// before any routing.
        /// </summary>
        public bool MoveChild(IProject newParent, IDtmProxy child, int position, object idTag)
        {
            IList<object> idTags = new List<object>(1);
            if (idTag == null)
            {
                TraceWrapper.WriteMessageToLog(traceSource, resourceManager, "ArgumentNullException.IdTag", TraceEventType.Error);
                throw new ArgumentNullException("idTag");
            }
            idTags.Add(idTag);

            bool? retVal;
            if (methodExecutionManager.InvokeRequired)
            {
                object[] methodParams = { newParent, child, position, idTags };
                retVal = (bool?)methodExecutionManager.AddMethodQuery(InternalMoveChild, methodParams);
                if (!retVal.HasValue)
                {
                    retVal = false;
                }
            }
            else
            {
                retVal = InternalMoveChild(newParent, child, position, idTags);
            }

            return retVal.Value;
        }

        /// <summary>
        /// Fullest channel move: the caller's position and list are forwarded unchanged once the
        /// list is confirmed non-null.
        /// </summary>
        public bool MoveChild(IFdtChannelProxy newParent, IDtmProxy child, int position, IList<object> idTags)
        {
            if (idTags == null)
            {
                TraceWrapper.WriteMessageToLog(traceSource, resourceManager, "ArgumentNullException.IdTags", TraceEventType.Error);
                throw new ArgumentNullException("idTags");
            }

            bool? retVal;
            if (methodExecutionManager.InvokeRequired)
            {
                object[] methodParams = { newParent, child, position, idTags };
                retVal = (bool?)methodExecutionManager.AddMethodQuery(InternalMoveChild, methodParams);
                if (!retVal.HasValue)
                {
                    retVal = false;
                }
            }
            else
            {
                retVal = InternalMoveChild(newParent, child, position, idTags);
            }

            return retVal.Value;
        }

        /// <summary>
        /// Fullest project move. Here ?? false is applied on the AddMethodQuery path while retVal
        /// stays bool?, so retVal.Value at the end has a value on both routes.
        /// </summary>
        public bool MoveChild(IProject newParent, IDtmProxy child, int position, IList<object> idTags)
        {
            if (idTags == null)
            {
                TraceWrapper.WriteMessageToLog(traceSource, resourceManager, "ArgumentNullException.IdTags", TraceEventType.Error);
                throw new ArgumentNullException("idTags");
            }

            bool? retVal;
            if (methodExecutionManager.InvokeRequired)
            {
                object[] methodParams = { newParent, child, position, idTags };
                // The unboxed query result falls back to false when null, the same outcome as the
                // HasValue branch in the sibling overloads.
                retVal = (bool?)methodExecutionManager.AddMethodQuery(InternalMoveChild, methodParams) ?? false;
            }
            else
            {
                retVal = InternalMoveChild(newParent, child, position, idTags);
            }

            return retVal.Value;
        }

        /// <summary>
        /// Copies child under a new channel parent. The argument shape is identical to MoveChild
        /// (position -1, empty tag list), but the call goes to InternalCopyChild.
        /// </summary>
        public bool CopyChild(IFdtChannelProxy newParent, IDtmProxy child)
        {
            IList<object> idTags = new List<object>(0);

            bool? retVal;
            if (methodExecutionManager.InvokeRequired)
            {
                // The same four-slot layout as the add and move paths; only the method handed to
                // AddMethodQuery differs.
                object[] methodParams = { newParent, child, -1, idTags };
                retVal = (bool?)methodExecutionManager.AddMethodQuery(InternalCopyChild, methodParams);
                if (!retVal.HasValue)
                {
                    retVal = false;
                }
            }
            else
            {
                retVal = InternalCopyChild(newParent, child, -1, idTags);
            }
            return retVal.Value;
        }

        /// <summary>
        /// Project-parent copy with no position and no tags.
        /// </summary>
        public bool CopyChild(IProject newParent, IDtmProxy child)
        {
            IList<object> idTags = new List<object>(0);

            bool? retVal;
            if (methodExecutionManager.InvokeRequired)
            {
                object[] methodParams = { newParent, child, -1, idTags };
                retVal = (bool?)methodExecutionManager.AddMethodQuery(InternalCopyChild, methodParams);
                if (!retVal.HasValue)
                {
                    retVal = false;
                }
            }
            else
            {
                retVal = InternalCopyChild(newParent, child, -1, idTags);
            }
            return retVal.Value;
        }

        /// <summary>
        /// Single-tag copy to a channel parent: a null tag is logged and throws, otherwise the
        /// one-element list is forwarded with -1.
        /// </summary>
        public bool CopyChild(IFdtChannelProxy newParent, IDtmProxy child, object idTag)
        {
            IList<object> idTags = new List<object>(1);
            if (idTag == null)
            {
                TraceWrapper.WriteMessageToLog(traceSource, resourceManager, "ArgumentNullException.IdTag", TraceEventType.Error);
                throw new ArgumentNullException("idTag");
            }
            idTags.Add(idTag);

            bool? retVal;
            if (methodExecutionManager.InvokeRequired)
            {
                object[] methodParams = { newParent, child, -1, idTags };
                retVal = (bool?)methodExecutionManager.AddMethodQuery(InternalCopyChild, methodParams);
                if (!retVal.HasValue)
                {
                    retVal = false;
                }
            }
            else
            {
                retVal = InternalCopyChild(newParent, child, -1, idTags);
            }

            return retVal.Value;
        }

        /// <summary>
        /// Project-parent single-tag copy; the position stays -1.
        /// </summary>
        public bool CopyChild(IProject newParent, IDtmProxy child, object idTag)
        {
            IList<object> idTags = new List<object>(1);
            if (idTag == null)
            {
                TraceWrapper.WriteMessageToLog(traceSource, resourceManager, "ArgumentNullException.IdTag", TraceEventType.Error);
                throw new ArgumentNullException("idTag");
            }
            idTags.Add(idTag);

            bool? retVal;
            if (methodExecutionManager.InvokeRequired)
            {
                object[] methodParams = { newParent, child, -1, idTags };
                retVal = (bool?)methodExecutionManager.AddMethodQuery(InternalCopyChild, methodParams);
                if (!retVal.HasValue)
                {
                    retVal = false;
                }
            }
            else
            {
                retVal = InternalCopyChild(newParent, child, -1, idTags);
            }

            return retVal.Value;
        }

        /// <summary>
        /// Tag-list copy to a channel parent; an empty list is acceptable, a null one is not.
        /// </summary>
        public bool CopyChild(IFdtChannelProxy newParent, IDtmProxy child, IList<object> idTags)
        {
            if (idTags == null)
            {
                TraceWrapper.WriteMessageToLog(traceSource, resourceManager, "ArgumentNullException.IdTags", TraceEventType.Error);
                throw new ArgumentNullException("idTags");
            }

            bool? retVal;
            if (methodExecutionManager.InvokeRequired)
            {
                object[] methodParams = { newParent, child, -1, idTags };
                retVal = (bool?)methodExecutionManager.AddMethodQuery(InternalCopyChild, methodParams);
                if (!retVal.HasValue)
                {
                    retVal = false;
                }
            }
            else
            {
                retVal = InternalCopyChild(newParent, child, -1, idTags);
            }

            return retVal.Value;
        }

        /// <summary>
        /// Project-parent tag-list copy; the caller's list reaches InternalCopyChild unchanged.
        /// </summary>
        public bool CopyChild(IProject newParent, IDtmProxy child, IList<object> idTags)
        {
            if (idTags == null)
            {
                TraceWrapper.WriteMessageToLog(traceSource, resourceManager, "ArgumentNullException.IdTags", TraceEventType.Error);
                throw new ArgumentNullException("idTags");
            }

            bool? retVal;
            if (methodExecutionManager.InvokeRequired)
            {
                object[] methodParams = { newParent, child, -1, idTags };
                retVal = (bool?)methodExecutionManager.AddMethodQuery(InternalCopyChild, methodParams);
                if (!retVal.HasValue)
                {
                    retVal = false;
                }
            }
            else
            {
                retVal = InternalCopyChild(newParent, child, -1, idTags);
            }

            return retVal.Value;
        }

        /// <summary>
        /// Position-only copy. Example: CopyChild(channel, dtm, 4) runs InternalCopyChild(channel,
        /// dtm, 4, empty list).
        /// </summary>
        public bool CopyChild(IFdtChannelProxy newParent, IDtmProxy child, int position)
        {
            IList<object> idTags = new List<object>(0);

            bool? retVal;
            if (methodExecutionManager.InvokeRequired)
            {
                object[] methodParams = { newParent, child, position, idTags };
                retVal = (bool?)methodExecutionManager.AddMethodQuery(InternalCopyChild, methodParams);
                if (!retVal.HasValue)
                {
                    retVal = false;
                }
            }
            else
            {
                retVal = InternalCopyChild(newParent, child, position, idTags);
            }
            return retVal.Value;
        }

        /// <summary>
        /// Project-parent position-only copy with an empty tag list.
        /// </summary>
        public bool CopyChild(IProject newParent, IDtmProxy child, int position)
        {
            IList<object> idTags = new List<object>(0);

            bool? retVal;
            if (methodExecutionManager.InvokeRequired)
            {
                object[] methodParams = { newParent, child, position, idTags };
                retVal = (bool?)methodExecutionManager.AddMethodQuery(InternalCopyChild, methodParams);
                if (!retVal.HasValue)
                {
                    retVal = false;
                }
            }
            else
            {
                retVal = InternalCopyChild(newParent, child, position, idTags);
            }
            return retVal.Value;
        }

        /// <summary>
        /// Copy with a position and one tag, wrapped into a one-element list after the null check.
        /// </summary>
        public bool CopyChild(IFdtChannelProxy newParent, IDtmProxy child, int position, object idTag)
        {
            IList<object> idTags = new List<object>(1);
            if (idTag == null)
            {
                TraceWrapper.WriteMessageToLog(traceSource, resourceManager, "ArgumentNullException.IdTag", TraceEventType.Error);
                throw new ArgumentNullException("idTag");
            }
            idTags.Add(idTag);

            bool? retVal;
            if (methodExecutionManager.InvokeRequired)
            {
                object[] methodParams = { newParent, child, position, idTags };
                retVal = (bool?)methodExecutionManager.AddMethodQuery(InternalCopyChild, methodParams);
                if (!retVal.HasValue)
                {
                    retVal = false;
                }
            }
            else
            {
                retVal = InternalCopyChild(newParent, child, position, idTags);
            }

            return retVal.Value;
        }

        /// <summary>
        /// Project-parent copy with a position and one tag; the same wrapping and null rejection
        /// apply.
        /// </summary>
        public bool CopyChild(IProject newParent, IDtmProxy child, int position, object idTag)
        {
            IList<object> idTags = new List<object>(1);
            if (idTag == null)
            {
                TraceWrapper.WriteMessageToLog(traceSource, resourceManager, "ArgumentNullException.IdTag", TraceEventType.Error);
                throw new ArgumentNullException("idTag");
            }
            idTags.Add(idTag);

            bool? retVal;
            if (methodExecutionManager.InvokeRequired)
            {
                object[] methodParams = { newParent, child, position, idTags };
                retVal = (bool?)methodExecutionManager.AddMethodQuery(InternalCopyChild, methodParams);
                if (!retVal.HasValue)
                {
                    retVal = false;
                }
            }
            else
            {
                retVal = InternalCopyChild(newParent, child, position, idTags);
            }

            return retVal.Value;
        }

        /// <summary>
        /// Fullest channel copy: position and list pass through untouched once the list is
        /// non-null.
        /// </summary>
        public bool CopyChild(IFdtChannelProxy newParent, IDtmProxy child, int position, IList<object> idTags)
        {
            if (idTags == null)
            {
                TraceWrapper.WriteMessageToLog(traceSource, resourceManager, "ArgumentNullException.IdTags", TraceEventType.Error);
                throw new ArgumentNullException("idTags");
            }

            bool? retVal;
            if (methodExecutionManager.InvokeRequired)
            {
                object[] methodParams = { newParent, child, position, idTags };
                retVal = (bool?)methodExecutionManager.AddMethodQuery(InternalCopyChild, methodParams);
                if (!retVal.HasValue)
                {
                    retVal = false;
                }
            }
            else
            {
                retVal = InternalCopyChild(newParent, child, position, idTags);
            }

            return retVal.Value;
        }

        /// <summary>
        /// Fullest project copy, mirroring the channel version with an IProject parent.
        /// </summary>
        public bool CopyChild(IProject newParent, IDtmProxy child, int position, IList<object> idTags)
        {
            if (idTags == null)
            {
                TraceWrapper.WriteMessageToLog(traceSource, resourceManager, "ArgumentNullException.IdTags", TraceEventType.Error);
                throw new ArgumentNullException("idTags");
            }

            bool? retVal;
            if (methodExecutionManager.InvokeRequired)
            {
                object[] methodParams = { newParent, child, position, idTags };
                retVal = (bool?)methodExecutionManager.AddMethodQuery(InternalCopyChild, methodParams);
                if (!retVal.HasValue)
                {
                    retVal = false;
                }
            }
            else
            {
                retVal = InternalCopyChild(newParent, child, position, idTags);
            }

            return retVal.Value;
        }

        /// <summary>
        /// Cut takes only the node and forwards it to InternalCut. There is no position or tag
        /// normalisation, and nodeToCut is passed unchanged on both routes.
        /// </summary>
        public bool Cut(IDtmProxy nodeToCut)
        {
            bool? retVal;
            if (methodExecutionManager.InvokeRequired)
            {
                // A one-element array, matching InternalCut's single argument in the direct call
                // below.
                object[] methodParams = { nodeToCut };
                retVal = (bool?)methodExecutionManager.AddMethodQuery(InternalCut, methodParams);
                if (!retVal.HasValue)
                {
                    retVal = false;
                }
            }
            else
            {
                retVal = InternalCut(nodeToCut);
            }
            return retVal.Value;
        }

        /// <summary>
        /// Copy mirrors Cut with InternalCopy as the target: one argument, the same routing and
        /// null-to-false handling.
        /// </summary>
        public bool Copy(IDtmProxy nodeToCopy)
        {
            bool? retVal;
            if (methodExecutionManager.InvokeRequired)
            {
                object[] methodParams = { nodeToCopy };
                retVal = (bool?)methodExecutionManager.AddMethodQuery(InternalCopy, methodParams);
                if (!retVal.HasValue)
                {
                    retVal = false;
                }
            }
            else
            {
                retVal = InternalCopy(nodeToCopy);
            }
            return retVal.Value;
        }

        /// <summary>
        /// Paste names only a target node, not a node to paste. Its array holds three values
        /// (nodeToAddTo, -1 and an empty list), matching InternalPaste's direct-call order.
        /// </summary>
        public bool Paste(IFdtChannelProxy nodeToAddTo)
        {
            IList<object> idTags = new List<object>(0);

            bool? retVal;
            if (methodExecutionManager.InvokeRequired)
            {
                // Three slots rather than the four used by AddChild, MoveChild and CopyChild,
                // because no child is passed.
                object[] methodParams = { nodeToAddTo, -1, idTags };
                retVal = (bool?)methodExecutionManager.AddMethodQuery(InternalPaste, methodParams);
                if (!retVal.HasValue)
                {
                    retVal = false;
                }
            }
            else
            {
                retVal = InternalPaste(nodeToAddTo, -1, idTags);
            }
            return retVal.Value;
        }

        /// <summary>
        /// Project-target paste with position -1 and an empty tag list.
        /// </summary>
        public bool Paste(IProject nodeToAddTo)
        {
            IList<object> idTags = new List<object>(0);

            bool? retVal;
            if (methodExecutionManager.InvokeRequired)
            {
                object[] methodParams = { nodeToAddTo, -1, idTags };
                retVal = (bool?)methodExecutionManager.AddMethodQuery(InternalPaste, methodParams);
                if (!retVal.HasValue)
                {
                    retVal = false;
                }
            }
            else
            {
                retVal = InternalPaste(nodeToAddTo, -1, idTags);
            }
            return retVal.Value;
        }

        /// <summary>
        /// Single-tag paste: a null tag is logged and throws. Otherwise Paste(channel, t) runs
        /// InternalPaste(channel, -1, list holding t) on either route.
        /// </summary>
        public bool Paste(IFdtChannelProxy nodeToAddTo, object idTag)
        {
            IList<object> idTags = new List<object>(1);
            if (idTag == null)
            {
                TraceWrapper.WriteMessageToLog(traceSource, resourceManager, "ArgumentNullException.IdTag", TraceEventType.Error);
                throw new ArgumentNullException("idTag");
            }
            idTags.Add(idTag);

            bool? retVal;
            if (methodExecutionManager.InvokeRequired)
            {
                // The position is fixed at -1, since this overload takes none; only the tag list
                // differs from the tagless Paste.
                object[] methodParams = { nodeToAddTo, -1, idTags };
                retVal = (bool?)methodExecutionManager.AddMethodQuery(InternalPaste, methodParams);
                if (!retVal.HasValue)
                {
                    retVal = false;
                }
            }
            else
            {
                retVal = InternalPaste(nodeToAddTo, -1, idTags);
            }
            return retVal.Value;
        }
    }
}
