// Stands in for the Crestron SIMPL+ runtime (Crestron.Logos.SplusObjects) of the control processor:
// only the members that the module calls, plus what the host (the processor) uses to drive inputs and see outputs.
using System.Collections;
using System.Net;

namespace Crestron.Logos.SplusObjects
{
    public enum CrestronStringEncoding { eEncodingASCII, eEncodingUTF16 }

    public class SplusExecutionContext
    {
        public int SourceCodeLine { get; set; }
    }

    public abstract class SplusObject
    {
        public delegate void WaitFunction(object stateInfo);

        protected Dictionary<uint, DigitalInput> m_DigitalInputList = new();
        protected Dictionary<uint, DigitalOutput> m_DigitalOutputList = new();
        protected Dictionary<uint, AnalogInput> m_AnalogInputList = new();
        protected Dictionary<uint, AnalogOutput> m_AnalogOutputList = new();
        protected Dictionary<uint, StringOutput> m_StringOutputList = new();
        protected Dictionary<uint, object> m_ParameterList = new();
        protected SplusStructureBase NVRAM;
        internal readonly Dictionary<string, Wait> Waits = new();

        /// <summary>Raised with the output (digital, analog or string) whose value changed, for the host to show.</summary>
        public event Action<object> OutputChanged;

        protected SplusObject(string InstanceName, string ReferenceID, CrestronStringEncoding nEncodingType) { }

        public abstract void LogosSplusInitialize();
        public abstract void LogosSimplSharpInitialize();
        public abstract object FunctionMain(object __obj__);

        internal void Changed(object output) => OutputChanged?.Invoke(output);

        protected void WaitForInitializationComplete() { }
        protected SplusExecutionContext SplusThreadStartCode(object eventInfo) => new();
        protected SplusExecutionContext SplusSimplSharpDelegateThreadStartCode() => new();
        protected SplusExecutionContext SplusFunctionMainStartCode() => new();
        protected void ObjectCatchHandler(Exception e) => Console.WriteLine("{0}: {1}", GetType().Name, e);
        protected void ObjectFinallyHandler(object eventInfo = null) { }

        protected void Print(string format, params object[] args) => Console.Write(format, args);
        protected int Divide(int a, int b) => a / b;
        protected int Mod(int a, int b) => a % b;

        /// <summary>Runs the callback once after the time in hundredths of a second; a wait pending under the name is not started twice.</summary>
        protected void CreateWait(string name, int hundredths, WaitFunction callback)
        {
            var wait = new Wait(name, this);
            lock (Waits)
            {
                if (Waits.ContainsKey(name)) return;
                Waits[name] = wait;
            }
            Task.Delay(hundredths * 10).ContinueWith(_ => callback(wait));
        }
    }

    public class Wait
    {
        readonly string name;
        readonly SplusObject owner;

        internal Wait(string name, SplusObject owner) { this.name = name; this.owner = owner; }

        public void RemoveFromList()
        {
            lock (owner.Waits) if (owner.Waits.TryGetValue(name, out var w) && w == this) owner.Waits.Remove(name);
        }
    }

    public class SignalEventArgs : EventArgs
    {
        public readonly ushort Index;
        public SignalEventArgs(ushort index) { Index = index; }
    }

    public class InputChangeHandlerWrapper
    {
        public readonly Amib.Threading.Internal.SmartThreadSPLUSGLobalEventHandler Handler;
        public InputChangeHandlerWrapper(Amib.Threading.Internal.SmartThreadSPLUSGLobalEventHandler handler, bool unused) { Handler = handler; }
    }

    public abstract class SplusInput
    {
        readonly ushort index;
        ushort value;

        protected SplusInput(uint number, uint arrayStart, bool inArray) { index = inArray ? (ushort)(number - arrayStart + 1) : (ushort)0; }

        /// <summary>Set by the host; a change runs the input's handlers.</summary>
        public ushort Value
        {
            get => value;
            set
            {
                ushort old = this.value;
                this.value = value;
                // Handlers run here on the thread that sets Value, one after another, before the
                // setter returns; the Crestron runtime starts the wrapped handlers on threads of
                // its own.
                foreach (var h in Handlers(old, value)) h.Handler(new SignalEventArgs(index));
            }
        }

        protected abstract List<InputChangeHandlerWrapper> Handlers(ushort old, ushort now);
    }

    public class DigitalInput : SplusInput
    {
        public readonly List<InputChangeHandlerWrapper> OnDigitalPush = new();
        public readonly List<InputChangeHandlerWrapper> OnDigitalRelease = new();

        public DigitalInput(uint number, SplusObject owner) : base(number, 0, false) { }
        public DigitalInput(uint number, uint arrayStart, SplusObject owner) : base(number, arrayStart, true) { }

        protected override List<InputChangeHandlerWrapper> Handlers(ushort old, ushort now) =>
            old == 0 && now != 0 ? OnDigitalPush : old != 0 && now == 0 ? OnDigitalRelease : new();
    }

    public class AnalogInput : SplusInput
    {
        public readonly List<InputChangeHandlerWrapper> OnAnalogChange = new();

        public AnalogInput(uint number, uint arrayStart, SplusObject owner) : base(number, arrayStart, true) { }

        public short ShortValue => (short)Value;

        protected override List<InputChangeHandlerWrapper> Handlers(ushort old, ushort now) => old != now ? OnAnalogChange : new();
    }

    public class DigitalOutput
    {
        readonly SplusObject owner;
        ushort value;

        public DigitalOutput(uint number, SplusObject owner) { this.owner = owner; }

        public ushort Value
        {
            get => value;
            set { if (this.value != value) { this.value = value; owner.Changed(this); } }
        }
    }

    public class AnalogOutput : DigitalOutput
    {
        public AnalogOutput(uint number, SplusObject owner) : base(number, owner) { }
    }

    public class CrestronString
    {
        string value = "";

        public virtual void UpdateValue(string value) => this.value = value ?? "";
        public void UpdateValue(CrestronString value) => UpdateValue(value.ToString());
        public override string ToString() => value;
    }

    public class StringOutput : CrestronString
    {
        readonly SplusObject owner;

        public StringOutput(uint number, SplusObject owner) { this.owner = owner; }

        public override void UpdateValue(string value)
        {
            if (value == ToString()) return;
            base.UpdateValue(value);
            owner.Changed(this);
        }
    }

    public class StringParameter : CrestronString
    {
        public StringParameter(uint number, SplusObject owner) { }
    }

    public class UShortParameter
    {
        public ushort Value { get; set; }
        public UShortParameter(uint number, SplusObject owner) { }
    }

    public class UIntParameter
    {
        public uint Value { get; set; }
        public UIntParameter(uint number, SplusObject owner) { }
    }

    /// <summary>A module's signal array, indexed from 1.</summary>
    public class InOutArray<T> : IEnumerable<T>
    {
        readonly T[] items;

        public InOutArray(int size, SplusObject owner) { items = new T[size]; }

        public T this[uint index]
        {
            get => items[index - 1];
            set => items[index - 1] = value;
        }

        public IEnumerator<T> GetEnumerator() => ((IEnumerable<T>)items).GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => items.GetEnumerator();
    }

    public class SocketInfo
    {
        public SocketInfo(int count, SplusObject owner) { }
        public string ResolveHostName(string name) => Dns.GetHostAddresses(name)[0].ToString();
    }

    public static class InitialParametersClass
    {
        public delegate string ResolveHostNameFunctionDelegate(string name);
        public static ResolveHostNameFunctionDelegate ResolveHostName;
    }

    public class SplusStructureBase
    {
        public SplusStructureBase(SplusObject owner) { }
        public void PopulateCustomAttributeList(bool unused) { }
    }

    public class SplusStructAttribute : Attribute
    {
        public SplusStructAttribute(int size, bool unused1, bool unused2) { }
    }
}

namespace Amib.Threading.Internal
{
    public delegate object SmartThreadSPLUSGLobalEventHandler(object eventInfo);
}
