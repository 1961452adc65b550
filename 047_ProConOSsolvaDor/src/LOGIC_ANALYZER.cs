/*
 * Each __Process call steps a set of test signals: a counter cycling 0 to 499, a zigzag value
 * running -10 to 10, whose sign drives bool_var, and a ramp that feeds the sine and cosine
 * outputs.
 */
namespace ProConOS_solvaDor
{
    using System.Iec61131Lib;

    [PROGRAM]
    public class LOGIC_ANALYZER
    {
        public short counter = 0;
        public short zigZag = 0;
        public int dCounter = 0;
        public float grad = 0;
        public float sinVal = 0;
        public float cosVal = 0;
        public bool bool_var = false;

        public void __Init()
        {
            grad = 0.0F;
            sinVal = 0.0F;
            cosVal = 0.0F;

        }
        public void __RInit() { }
        public void rctor() { }
        public void __Process()
        {

            counter = (short)(counter + 1);
            dCounter = dCounter + 1;

            // Wrapping right after the increment means 500 is never left in counter.
            if (counter >= 500)
            {
                counter = 0;
            }
            
            zigZag = (short)(zigZag + 1);

            // This is read before the wrap below, so at 10 bool_var is false, then -9 makes it
            // true.
            bool_var = (zigZag < 0);

            if (zigZag >= 10)
            {
                zigZag = -10;
            }

            grad = grad + 0.1F;

            if (grad >= 6.2f)
            {
                grad = 0.0F;
            }

            sinVal = Solvador.Emu.Sin(grad);
            cosVal = Solvador.Emu.Cos(grad);

        }

    }


}
