using System;
using System.Threading;

namespace Solvador.Pcos
{
    public class Event : NordetraNonGeneric
    {
        public String Name;
        public ThreadStart EventProcess;

        public Event()
        {
        }

        public void Invoke()
        {
            // this means we hide information from erros 
            // the given user programs. Otherwise would see the Invoke() line
            // in our Stack and miss the fact, that the user program is to blame
            if (EventProcess != null)
            {
                EventProcess.Invoke();
            }
        }
    }
}
