// The DX amplifier's OCA objects: the one table of their numbers and classes.
namespace Oca_Dx_Control
{
    /// <summary>The OCA classes of the amplifier's objects.</summary>
    public enum OcaClass { DeviceManager, Mute, Gain, Switch, BooleanActuator, StringActuator, BooleanSensor, StringSensor, TemperatureSensor }

    public static class DxObjects
    {
        public const uint DeviceManager = 1, SubscriptionManager = 4;

        /// <summary>
        /// Each object: its name, the lower 16 bits of its number (for channel A or input 1), the step to the next
        /// channel or input (0: one object for the device), its class. The model code is the upper 16 bits; the
        /// device name is the DeviceManager's.
        /// </summary>
        public static readonly (string Name, ushort Number, ushort Step, OcaClass Class)[] Table =
        {
            ("devicename", 1, 0, OcaClass.DeviceManager),
            ("power", 0x0010, 0, OcaClass.Switch),
            ("powerok", 0x0011, 0, OcaClass.BooleanSensor),
            ("generror", 0x0012, 0, OcaClass.BooleanSensor),
            ("deverror", 0x0013, 0, OcaClass.BooleanSensor),
            ("deverrortext", 0x0014, 0, OcaClass.StringSensor),
            ("mute", 0x0101, 0x100, OcaClass.Mute),
            ("gain", 0x0102, 0x100, OcaClass.Gain),
            ("name", 0x0103, 0x100, OcaClass.StringActuator),
            ("error", 0x0104, 0x100, OcaClass.BooleanSensor),
            ("errortext", 0x0105, 0x100, OcaClass.StringSensor),
            ("temperature", 0x0106, 0x100, OcaClass.TemperatureSensor),
            ("loadmon", 0x0107, 0x100, OcaClass.BooleanActuator),
            ("analog", 0x1001, 0x10, OcaClass.BooleanActuator),
            ("dante", 0x1002, 0x10, OcaClass.BooleanActuator),
            ("analogerr", 0x1003, 0x10, OcaClass.BooleanSensor),
            ("danteerr", 0x1004, 0x10, OcaClass.BooleanSensor),
        };

        public static (string Name, ushort Number, ushort Step, OcaClass Class) Entry(string name) => Table.First(e => e.Name == name);

        /// <summary>How many objects an entry stands for: one for each of the four channels or inputs, or one for the device.</summary>
        public static int Count((string Name, ushort Number, ushort Step, OcaClass Class) e) => e.Step == 0 ? 1 : 4;

        /// <summary>The object's number for the model code and the channel or input (1-4).</summary>
        public static uint Number(uint model, string name, int k)
        {
            var e = Entry(name);
            return e.Class == OcaClass.DeviceManager ? e.Number : model << 16 | (uint)(e.Number + e.Step * (k - 1));
        }

        /// <summary>The getter's method ID, which is also the ID of the property that PropertyChanged names; the setter's index is one more.</summary>
        public static (ushort Level, ushort Index) Getter(OcaClass c) => c switch
        {
            OcaClass.DeviceManager => (3, 4),
            OcaClass.Mute or OcaClass.Gain or OcaClass.Switch or OcaClass.TemperatureSensor => (4, 1),
            _ => (5, 1),
        };
    }
}
