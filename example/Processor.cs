// Does the control processor's part: creates the ZALVEVEX module, sets its parameters, initializes and starts it,
// then drives its inputs and shows its outputs, each by the signal name that the module gives it.
using System.Collections;
using System.Reflection;
using Crestron.Logos.SplusObjects;
using UserModule_ZALVEVEX;

public class Processor
{
    public readonly UserModuleClass_ZALVEVEX Module = new("ZALVEVEX", "S-1", CrestronStringEncoding.eEncodingASCII);
    readonly Dictionary<string, object> signals = new();
    readonly Dictionary<object, string> names = new();

    /// <summary>Starts the module with parameters given as NAME=VALUE; show gets each output's name and new value.</summary>
    public Processor(IEnumerable<string> parameters, Action<string, string> show)
    {
        Module.LogosSplusInitialize();
        foreach (var field in typeof(UserModuleClass_ZALVEVEX).GetFields(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
        {
            string name = field.Name.Replace("__DOLLAR__", "$");
            object value = field.GetValue(Module);
            if (value is IEnumerable array)
            {
                int index = 1;
                foreach (var element in array) Add(name + "[" + index++ + "]", element);
            }
            else if (value is SplusInput or DigitalOutput or CrestronString or UShortParameter or UIntParameter) Add(name, value);
        }
        Module.OutputChanged += output => show(names[output], Get(names[output]));
        foreach (var parameter in parameters)
        {
            var pair = parameter.Split('=', 2);
            Set(pair[0], pair[1]);
        }
        Module.LogosSimplSharpInitialize();
        Module.FunctionMain(null);
    }

    void Add(string name, object signal)
    {
        signals[name] = signal;
        names[signal] = name;
    }

    /// <summary>Sets an input or parameter by its signal name, such as CONNECT, MUTE[2], GAIN[1] (-125 is -12.5 dB) or IP_ADDRESS.</summary>
    public void Set(string name, string value)
    {
        switch (signals[name])
        {
            case SplusInput input: input.Value = (ushort)int.Parse(value); break;
            case UShortParameter parameter: parameter.Value = ushort.Parse(value); break;
            case UIntParameter parameter: parameter.Value = uint.Parse(value); break;
            case StringParameter parameter: parameter.UpdateValue(value); break;
            default: throw new ArgumentException(name + " is not an input or a parameter");
        }
    }

    /// <summary>An output's value by its signal name; analog outputs as signed values, as the module writes them.</summary>
    public string Get(string name) => signals[name] switch
    {
        AnalogOutput output => ((short)output.Value).ToString(),
        DigitalOutput output => output.Value.ToString(),
        var output => output.ToString(),
    };

    public static void Main(string[] args)
    {
        var processor = new Processor(args, (name, value) => Console.WriteLine("{0} = {1}", name, value));
        for (string line; (line = Console.ReadLine()) != null;)
            try
            {
                var words = line.Trim().Split(' ', 2);
                processor.Set(words[0], words[1]);
            }
            catch (Exception e) { Console.WriteLine("{0}: lines are SIGNAL VALUE, such as CONNECT 1 or MUTE[2] 1", e.Message); }
    }
}
