// Stands in for the Crestron SIMPL+ runtime (Crestron.Logos.SplusLibrary) of the control processor:
// only the functions that the module calls.
using Crestron.Logos.SplusObjects;

namespace Crestron.Logos.SplusLibrary
{
    public static class Functions
    {
        public static bool TestForTrue(int value) => value != 0;
        public static int BoolToInt(bool value) => value ? 1 : 0;
        public static int ToSignedLongInteger(int value) => value;
        public static string ItoA(int value) => value.ToString();

        /// <summary>Sleeps for the time in hundredths of a second.</summary>
        public static void Delay(int hundredths) => Thread.Sleep(hundredths * 10);

        /// <summary>The index (from 1) within its array of the input that raised the event.</summary>
        public static ushort GetLastModifiedArrayIndex(SignalEventArgs args) => args.Index;
    }
}
