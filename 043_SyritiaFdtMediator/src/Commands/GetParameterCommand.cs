/*
 * Implements the "Parameter.Get" command. When a DTM proxy is selected, it first runs six
 * interactive FDT FA process-image checks, each reporting its outcome in a message box. It then
 * reads the selected DTM's or channel's parameters into fields on the shared FdtMediator. The
 * checks run in a fixed order because the image returned by the get-request check (Test3) is the
 * input to both set-request checks; if that image is null, the remaining checks are skipped. The
 * asynchronous checks subscribe a callback to a container event and issue the request. They then
 * either wait on a ManualResetEvent for up to 10 s or immediately attempt cancellation, and
 * unsubscribe afterwards.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Collections;
using System.ComponentModel;
using System.IO;
using Syritia.Components;

using Syritia.Fdt.Container;
using Syritia.Fdt.Mediator;
using Syritia.Fdt.UI;
using Jigfdt.FdtFa;
using Syritia.Fdt.Container.XmlWrapper.FdtFa;
using System.Threading;
using Syritia.Fdt.Container.XmlWrapper.aml;

namespace Syritia.Fdt.Mediator.Commands
{
    public class GetParameterCommand : AbstractBaseCommand
    {
        public GetParameterCommand(FdtMediator fdtMediator)
            : base(fdtMediator)
        {
            OriginalName = "Parameter.Get";
        }

        /// <summary>
        /// Always enabled; a selection that is neither a DTM proxy nor a channel proxy simply makes
        /// OnExecute do nothing.
        /// </summary>
        public override CommandStates GetCommandState(object context, params object[] parameters)
        {
            return CommandStates.Enabled;
        }

        protected override void OnExecute(object context, params object[] parameters)
        {
            // GetSelectedObject unwraps the UI selection; the cast yields null when the selection
            // is not a DTM proxy, which skips all checks and falls through to the channel branch
            // below.
            IDtmProxy dtmProxy = Syritia.Fdt.Container.Utility.GetSelectedObject(uiFramework.SelectedObject) as IDtmProxy;
            
            if (dtmProxy != null)
            {
                // Test1 works only on a file on disk and does not use dtmProxy.
                Test1();

                //Test2 - Simple call of dtm
                Test2(dtmProxy);
                

                //Test3 - Test of IDtmProcessImage.GetProcessImageParameterRequest call and callback OnGetProcessImageOperationFinishedEvent
                IFdtFaProcessImage processImage = Test3GetImage_part(dtmProxy);

                //Test4 - Test of IDtmProcessImage.SetProcessImageParameterRequest call and callback OnSetProcessImageOperationFinishedEvent
                if (processImage != null)
                {
                    // Test4 and Test6 send back the image fetched by Test3; Test5 fetches another
                    // image but discards it, so Test6 still writes the Test3 image.
                    Test4SetImage_part(dtmProxy, processImage);

                    //Test5 - Test of IDtmProcessImage.GetProcessImageParameterRequest call and cancellation of request using FdtFaProcessImageCancelRequest
                    Test5GetImageAndCancel_part(dtmProxy);

                    //Test6 - Test of IDtmProcessImage.SetProcessImageParameterRequest call and cancellation of request using FdtFaProcessImageCancelRequest
                    Test6SetImageAndCancel_part(dtmProxy, processImage);

                    // Shown after Test4 to Test6 whatever their individual outcomes, since each
                    // reports its own result and catches its own exceptions.
                    MessageBox.Show("All tests finished");
                }
                else
                {
                    // Test3 returns null when its request was rejected, timed out, delivered no
                    // image in the callback, or threw.
                    MessageBox.Show("Other FDT FA tests can't be executed because dtm returned null processImage. Tests stopped.");
                }
                 
            }

            if (dtmProxy != null)
            {
                // Stores both the string and object forms on the shared mediator;
                // SetParameterCommand later writes parametersString back to the selected proxy.
                fdtMediator.parametersString = dtmProxy.GetParametersAsString();
                fdtMediator.parametersObject = dtmProxy.GetParameters();
            }
            else
            {
                // Reached only when the selection is not a DTM proxy; a channel proxy's object
                // form goes to fdtChannelParameters instead of parametersObject, while
                // parametersString is shared by both cases.
                IFdtChannelProxy fdtChannelProxy = Syritia.Fdt.Container.Utility.GetSelectedObject(uiFramework.SelectedObject) as IFdtChannelProxy;
                if (fdtChannelProxy != null)
                {
                    fdtMediator.parametersString = fdtChannelProxy.GetParametersAsString();
                    fdtMediator.fdtChannelParameters = fdtChannelProxy.GetParameters();
                }
            }
        }

        /// <summary>
        /// Tests cancellation of IDtmProcessImage.SetProcessImageParameterRequest call.
        /// </summary>
        /// <param name="dtmProxy"></param>
        /// <param name="image"></param>
        private void Test6SetImageAndCancel_part(IDtmProxy dtmProxy, IFdtFaProcessImage image)
        {
            // Prefix used in every message of this check so the user can tell which check is
            // reporting.
            string messageBoxTitlePrefix = "TEST6: Cancel request of Jigfdt.FdtFa.IDtmProcessImage.SetProcessImageParameterRequest(...) call test";

            MessageBox.Show(string.Format("Now will run {0}", messageBoxTitlePrefix + "\n\n"));

            try
            {
                // Nullable so that null means the completion callback has not run yet;
                // cancellation below is attempted only in that state.
                bool? resultOfSetOperation = null;

                // Created unsignalled; the callback sets it, but this check never waits on it
                // because it must cancel before completion.
                ManualResetEvent synchronizer = new ManualResetEvent(false);
                Syritia.Fdt.Container.SetProcessImageOperationFinishedDelegate callback = delegate(string senderSystemTag, bool success)
                    {
                        resultOfSetOperation = success;
                        synchronizer.Set();
                    };

                // Subscribed before issuing the request so that a completion raised while the
                // request call is still running is not missed.
                fdtMediator.SyritiaFdtContainer.OnSetProcessImageOperationFinishedEvent += callback;


                // Sends the image fetched by Test3 back to the DTM; a false return means the
                // request was not accepted and no cancellation is tried.
                bool setParameterRequestAccepted = fdtMediator.SyritiaFdtContainer.SetFdtFaProcessImageParameterRequest(dtmProxy, image);

                if (!setParameterRequestAccepted)
                {
                    MessageBox.Show(string.Format("{0} failed - SetFdtFaProcessImageParameterRequest returned false", messageBoxTitlePrefix + "\n\n"));
                }

                else if (resultOfSetOperation == null)
                {
                    // Cancellation is requested while the set operation is still pending; true
                    // counts as full success, false as partial success.
                    bool callCancelRequest = fdtMediator.SyritiaFdtContainer.FdtFaProcessImageCancelRequest(dtmProxy);

                    if (callCancelRequest)
                    {
                        MessageBox.Show(messageBoxTitlePrefix + "\n\n succeded");
                    }
                    else
                    {
                        MessageBox.Show(messageBoxTitlePrefix + "\n\n partial succeded - FdtFaProcessImageCancelRequest returned false");
                    }
                }
                else
                {
                    // Reached when the callback already fired, e.g. success = true arriving before
                    // SetFdtFaProcessImageParameterRequest returned, leaving nothing to cancel.
                    MessageBox.Show(string.Format("{0} - method Jigfdt.FdtFa.IDtmProcessImage.SetProcessImageParameterRequest(...) and it's event are finished too fast with success = {1} before FdtFaProcessImageCancelRequest(...) was called", messageBoxTitlePrefix + "\n\n", resultOfSetOperation));
                }

                // Removing the handler keeps it from reacting to set completions raised by later
                // requests.
                fdtMediator.SyritiaFdtContainer.OnSetProcessImageOperationFinishedEvent -= callback;
                synchronizer.Reset();

                //TEST 6 Finished

            }
            catch (Exception x)
            {
                MessageBox.Show(messageBoxTitlePrefix + "\n\n - exception" + x.ToString());
            }
        }


        /// <summary>
        /// Tests cancellation of IDtmProcessImage.GetProcessImageParameterRequest call.
        /// </summary>
        /// <param name="dtmProxy"></param>
        private void Test5GetImageAndCancel_part(IDtmProxy dtmProxy)
        {
            string messageBoxTitlePrefix = "TEST5: Cancel request of Jigfdt.FdtFa.IDtmProcessImage.GetProcessImageParameterRequest(...) call test";

            MessageBox.Show(string.Format("Now will run {0}", messageBoxTitlePrefix + "\n\n"));

            try
            {
                // Null means the get-completion callback has not run by the time the request call
                // returns.
                bool? resultOfSetOperation = null;

                ManualResetEvent synchronizer = new ManualResetEvent(false);
                // The delivered image is ignored; only whether the callback ran matters for this
                // check.
                Syritia.Fdt.Container.GetProcessImageOperationFinishedDelegate callback = delegate(string senderSystemTag, bool success, IFdtFaProcessImage processImage)
                {
                    resultOfSetOperation = success;
                    synchronizer.Set();
                };

                fdtMediator.SyritiaFdtContainer.OnGetProcessImageOperationFinishedEvent += callback;

                // This check branches only on whether the callback has run, not on the request's
                // return value.
                fdtMediator.SyritiaFdtContainer.GetFdtFaProcessImageParameterRequest(dtmProxy);    

                // If the callback has not fired, the request is treated as pending and
                // cancellation is requested; otherwise the operation finished too quickly to
                // cancel.
                if (resultOfSetOperation == null)
                {
                    bool callCancelRequest = fdtMediator.SyritiaFdtContainer.FdtFaProcessImageCancelRequest(dtmProxy);

                    if (callCancelRequest)
                    {
                        MessageBox.Show(messageBoxTitlePrefix + "\n\n succeded");
                    }
                    else
                    {
                        MessageBox.Show(messageBoxTitlePrefix + "\n\n partial succeded - FdtFaProcessImageCancelRequest returned false");
                    }
                }
                else
                {
                    MessageBox.Show(string.Format("{0} - method Jigfdt.FdtFa.IDtmProcessImage.GetProcessImageParameterRequest(...) and it's event are finished too fast with success = {1} before FdtFaProcessImageCancelRequest(...) was called", messageBoxTitlePrefix + "\n\n", resultOfSetOperation));
                }

                // Removed so that a late get completion, for instance one following the
                // cancellation, no longer reaches this handler.
                fdtMediator.SyritiaFdtContainer.OnGetProcessImageOperationFinishedEvent -= callback;
                synchronizer.Reset();

                //TEST 5 Finished

            }
            catch (Exception x)
            {
                MessageBox.Show(messageBoxTitlePrefix + "\n\n - exception" + x.ToString());
            }
        }


        /// <summary>
        /// Tests IDtmProcessImage.SetProcessImageParameterRequest call and callback OnSetProcessImageOperationFinishedEvent
        /// </summary>
        /// <param name="dtmProxy"></param>
        /// <param name="image"></param>
        private void Test4SetImage_part(IDtmProxy dtmProxy, IFdtFaProcessImage image)
        {
            string messageBoxTitlePrefix = "TEST4: Jigfdt.FdtFa.IDtmProcessImage.SetProcessImageParameterRequest(...) call and OnSetProcessImageOperationFinished(...) callback test";

            MessageBox.Show(string.Format("Now will run {0}", messageBoxTitlePrefix + "\n\n"));

            try
            {
                // Unsignalled until the set-completion callback runs; the WaitOne below blocks the
                // calling thread for up to 10000 ms waiting for it.
                ManualResetEvent synchronizer = new ManualResetEvent(false);
                bool resultOfSetOperation = false;


                // Records the completion result and then signals, so WaitOne returns true and the
                // recorded flag is already set when it is read.
                Syritia.Fdt.Container.SetProcessImageOperationFinishedDelegate callback = delegate(string senderSystemTag, bool success)
                 {
                     resultOfSetOperation = success;
                     synchronizer.Set();
                 };

                fdtMediator.SyritiaFdtContainer.OnSetProcessImageOperationFinishedEvent += callback;

                //try to add another event
                IEnumerator changedHandlerParameterList = null;
                bool resultOfChangedHandler = false;
                // A second handler, on the process-image-changed event, records whether it was
                // called and the enumerator of parameter ids it received.
                Syritia.Fdt.Container.ProcessImageChangedDelegate callback2 = delegate(string senderSystemTag, IEnumerator parameterId)
                 {
                     changedHandlerParameterList = parameterId;
                     resultOfChangedHandler = true;
                 };
                 
                fdtMediator.SyritiaFdtContainer.OnProcessImageChangedEvent += callback2;

                // The outcome is decided in order: request rejected, then no callback within 10000
                // ms (10 s), then the callback's success flag choosing full or partial success.
                bool setParameterRequestAccepted = fdtMediator.SyritiaFdtContainer.SetFdtFaProcessImageParameterRequest(dtmProxy, image);

                if (!setParameterRequestAccepted)
                {
                    MessageBox.Show(string.Format("{0} failed - SetFdtFaProcessImageParameterRequest returned false", messageBoxTitlePrefix + "\n\n"));
                }

                else if (!synchronizer.WaitOne(10000))
                {
                    MessageBox.Show(string.Format("{0} failed - async wait time ({1} ms) exceeded", messageBoxTitlePrefix + "\n\n", 10000));
                }

                else if (resultOfSetOperation == true)
                {
                    MessageBox.Show(messageBoxTitlePrefix + "\n\n succeded");
                }

                else
                {
                    MessageBox.Show(messageBoxTitlePrefix + "\n\n partial succeded - OnSetProcessImageOperationFinishedEvent returned success=false");
                }

                // Both handlers are removed before the changed-event result is reported, so a
                // change notification arriving after this point is not counted.
                fdtMediator.SyritiaFdtContainer.OnSetProcessImageOperationFinishedEvent -= callback;
                fdtMediator.SyritiaFdtContainer.OnProcessImageChangedEvent -= callback2;
                synchronizer.Reset();

                // Reported separately from the set result; the changed event does not affect
                // whether the set check counts as succeeded.
                MessageBox.Show(messageBoxTitlePrefix + "\n\n - OnProcessImageChangedEvent was " + (resultOfChangedHandler ? "successfully" : "NOT") + " called");
                //TEST 4 Finished

            }
            catch (Exception x)
            {
                MessageBox.Show(messageBoxTitlePrefix + "\n\n - exception" + x.ToString());
            }
        }

        /// <summary>
        /// Tests the IDtmProcessImage.GetProcessImageParameterRequest and callback OnGetProcessImageOperationFinishedEvent
        /// </summary>
        /// <param name="dtmProxy"></param>
        private IFdtFaProcessImage Test3GetImage_part(IDtmProxy dtmProxy)
        {
            string messageBoxTitlePrefix = "TEST3: Jigfdt.FdtFa.IDtmProcessImage.GetProcessImageParameterRequest(...) call and OnGetProcessImageOperationFinished(...) callback test";

            MessageBox.Show(string.Format("Now will run {0}", messageBoxTitlePrefix + "\n\n"));

            try
            {
                ManualResetEvent synchronizer = new ManualResetEvent(false);
                // Both locals are written by the callback; image stays null if the callback never
                // runs within the wait.
                bool resultOfGetOperation = false;
                IFdtFaProcessImage image = null;
                Syritia.Fdt.Container.GetProcessImageOperationFinishedDelegate callback = delegate(string senderSystemTag, bool success, IFdtFaProcessImage processImage)
                 {
                     resultOfGetOperation = success;
                     image = processImage;
                     synchronizer.Set();
                 };

                fdtMediator.SyritiaFdtContainer.OnGetProcessImageOperationFinishedEvent += callback;

                // Same three-way outcome as Test4: rejected, timed out after 10 s, or completed
                // with success true or false.
                bool getParameterRequestAccepted = fdtMediator.SyritiaFdtContainer.GetFdtFaProcessImageParameterRequest(dtmProxy);

                if (!getParameterRequestAccepted)
                {
                    MessageBox.Show(string.Format("{0} failed - GetFdtFaProcessImageParameterRequest returned false", messageBoxTitlePrefix + "\n\n"));
                }

                else if (!synchronizer.WaitOne(10000))
                {
                    MessageBox.Show(string.Format("{0} failed - async wait time ({1} ms) exceeded", messageBoxTitlePrefix + "\n\n", 10000));
                }

                else if (resultOfGetOperation == true)
                {
                    MessageBox.Show(messageBoxTitlePrefix + "\n\n succeded");
                }

                else
                {
                    MessageBox.Show(messageBoxTitlePrefix + "\n\n partial succeded - OnGetProcessImageOperationFinishedEvent returned success=false");
                }

                fdtMediator.SyritiaFdtContainer.OnGetProcessImageOperationFinishedEvent -= callback;
                synchronizer.Reset();

                // Returned on every non-exception path, so it is null after a rejection or
                // timeout, and otherwise is whatever the callback delivered, even with success =
                // false.
                return image;
            }
            catch (Exception x)
            {
                MessageBox.Show(messageBoxTitlePrefix + "\n\n - exception" + x.ToString());
                // Null here makes OnExecute skip Test4 to Test6.
                return null;
            }
        }

        /// <summary>
        /// Tests the serialization of process image from dtmCatalog and then back to dtmCatalog
        /// </summary>
        private void Test1()
        {
             try
             {
             // Runs only when the sample XML exists at a fixed path; otherwise the check reports
             // failure without calling the container.
             if (File.Exists(@"C:\Program Files\LANDALIA Roboter GmbH\EtherNet-IP DTMs\PLCTool_Example.xml"))
             {
                 string faProcessImageXmlString = File.ReadAllText(@"C:\Program Files\LANDALIA Roboter GmbH\EtherNet-IP DTMs\PLCTool_Example.xml");
                 // The container parses the XML into a process image and serializes it back; the
                 // returned string is the round-tripped form.
                 string faProcessImageXmlStringAfterSerializeDeserialize = fdtMediator.SyritiaFdtContainer.TestSerialization_Deserialization(faProcessImageXmlString);

                 // Written to a fixed file so that the input and the round-tripped XML can be
                 // compared by hand.
                 File.WriteAllText(@"c:\testProcessImageDeserializedAndSerializedBack.xml", faProcessImageXmlStringAfterSerializeDeserialize);

                 MessageBox.Show("TEST1: ProcessImage serialization deserialization test succeded. Process Image was successfully deserialized from '" + @"C:\Program Files\LANDALIA Roboter GmbH\EtherNet-IP DTMs\PLCTool_Example.xml' and after that serialized back to file 'c:\testProcessImageDeserializedAndSerializedBack.xml' - you can compare these two files. If all data exist then it means that process image serialization and deserialization works right.");
             }
             else
             {
                 MessageBox.Show("TEST1: ProcessImage serialization deserialization test failed: Test xml file with process image is not found at: C:\\Program Files\\LANDALIA Roboter GmbH\\EtherNet-IP DTMs\\PLCTool_Example.xml");
             }
             }
             catch (Exception x)
             {
                 MessageBox.Show("TEST1:" + x.ToString());
             }
        }
      
        /// <summary>
        /// Requests the process image from the DTM and writes it serialized back to a file.
        /// </summary>
        /// <param name="dtmProxy"></param>
        private void Test2(IDtmProxy dtmProxy)
        {
            // Asks first because the request to the DTM may fail; answering No skips this check
            // entirely.
            if (MessageBox.Show("TEST2: Do you want to request image process data from current DTM (Jigfdt.FdtFa.IDtmProcessImage.GetProcessImageParameterRequest(string).? This operation may be failed.", "DTM", MessageBoxButtons.YesNo) == DialogResult.Yes)
            {
                try
                {
                    // Returns the image directly instead of through an event callback, unlike
                    // Test3 to Test6.
                    IFdtFaProcessImage faFdtFaProcessImage = fdtMediator.SyritiaFdtContainer.GetProcessImage(dtmProxy);
                    if (faFdtFaProcessImage != null)
                    {
                        // The image's ToString output is what gets written; the message below
                        // describes it as the serialized form.
                        File.WriteAllText(@"c:\testProcessImageFromDTMDeserializedSerializedBack.xml", faFdtFaProcessImage.ToString());
                        MessageBox.Show("TEST2: Jigfdt.FdtFa.IDtmProcessImage.GetProcessImageParameterRequest(string) call to DTM succeded. All data deserialized and serialized back to file: c:\\testProcessImageFromDTMDeserializedSerializedBack.xml");
                    }
                    else
                    {
                        MessageBox.Show("TEST2: GetProcessImage call to DTM succeded but returned process image is null");
                    }

                    
                }
                catch (Exception x)
                {
                    MessageBox.Show("TEST2:" + x.ToString());
                }
            }
        }
   }
}
