/*
 * Adapts the host's add-in and up/download observer callbacks to one MelneNoMain.ProjectAddIn,
 * which the constructor creates. Every interface method forwards its arguments to that object
 * unchanged. Custom and Cancel are passed by reference, so any changes the delegate makes reach
 * the host.
 */
using System;
using MelneNoMain;

namespace JaldeTia
{
    using SYRITIALib;

    public class ProAddIn : SYRITIALib.ISyritiaAddIn, SYRITIALib.ISyritiaUpDownloadObserver
    {
        private MelneNoMain.ProjectAddIn addIn_ = null;

        public ProAddIn()
        {
            addIn_ = new MelneNoMain.ProjectAddIn();
        }

        public void OnAddInsUpdate(ref Array Custom)
        {
            addIn_.OnAddInsUpdate(ref Custom);
        }

        public void OnBeginShutdown(ref Array Custom)
        {
            addIn_.OnBeginShutdown(ref Custom);
        }

        public void OnConnection(object Application, SYRITIALib.SyritiaConnectMode ConnectMode, object AddInInst, ref Array Custom)
        {
            addIn_.OnConnection(Application, ConnectMode, AddInInst, ref Custom);
        }

        public void OnDisconnection(SyritiaDisconnectMode RemoveMode, ref Array Custom)
        {
            addIn_.OnDisconnection(RemoveMode, ref Custom);
        }

       public void OnStartupComplete(ref Array Custom)
        {
            // Also passes this object's ToString() result. ProAddIn does not override ToString, so
            // this is the type's full name.
            addIn_.OnStartupComplete(ref Custom, ToString());
        }

       public void BeforeLoad(SyritiaLoadDirection Direction, SyritiaUpDownloadType DownloadType, object NewObject, ref bool Cancel)
       {
           // Whatever value BeforeLoadImpl leaves in Cancel is the value the host receives.
           addIn_.BeforeLoadImpl(Direction, DownloadType, NewObject, ref Cancel);
       }
    }
}
