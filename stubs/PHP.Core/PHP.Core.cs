// Stand-in for Phalanger's PHP.Core runtime: it holds only what this project calls, written from those calls.
using System.Collections;
using System.Runtime.Serialization;
using PHP.Core.Reflection;

namespace PHP.Core
{
    public class ScriptContext
    {
        [ThreadStatic] private static ScriptContext current;
        public static ScriptContext CurrentContext => current ??= new ScriptContext();
        public readonly PhpStack Stack;
        private ScriptContext() { Stack = new PhpStack { Context = this }; }
    }

    public class PhpStack { public ScriptContext Context; }

    public class PhpReference
    {
        public object value;
        public PhpReference() { }
        public PhpReference(object value) { this.value = value; }
    }

    public class PhpSmartReference : PhpReference
    {
        public PhpSmartReference() { }
        public PhpSmartReference(object value) : base(value) { }
    }

    public abstract class PhpObject
    {
        public DTypeDesc typeDesc;
        protected PhpObject(ScriptContext context, bool newInstance) { }
        protected PhpObject(SerializationInfo info, StreamingContext context) { }
    }

    // PHP's ordered array: int and string keys in insertion order; a missing key reads as null, a null key is "".
    public class PhpArray : IEnumerable<KeyValuePair<object, object>>
    {
        private readonly Dictionary<object, object> values = new();
        private readonly List<object> keys = new();
        private int nextKey;

        public PhpArray() { }
        public PhpArray(int intCapacity, int stringCapacity) { }
        public int Count => keys.Count;

        /// <summary>
        /// Keys are stored exactly as given, so unlike in a PHP array the string "5" and the int 5
        /// are separate keys here.
        /// </summary>
        public object this[object key]
        {
            get => values.GetValueOrDefault(key ?? "");
            set
            {
                key ??= "";
                if (values.TryAdd(key, value)) keys.Add(key); else values[key] = value;
                if (key is int index && index >= nextKey) nextKey = index + 1;
            }
        }

        public void Add(object value) => this[nextKey] = value;
        public void SetArrayItem(int key, object value) => this[key] = value;
        public void SetArrayItemExact(string key, object value, int hashCode) => this[key] = value;

        public IEnumerator<KeyValuePair<object, object>> GetEnumerator()
        {
            foreach (var key in keys) yield return new(key, values[key]);
        }
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public static class Operators
    {
        public static object GetObjectFieldDirect(object obj, PhpReference field, string name, DTypeDesc caller, bool quiet) => field.value;
        public static void SetObjectFieldDirect(object value, object obj, PhpReference field, string name, DTypeDesc caller) => field.value = value;
    }

    public static class ConvertToClr
    {
        public enum ConversionStrictness { Failed, ImplExactMatch }

        public static T TryObjectToClass<T>(object obj, out ConversionStrictness strictness) where T : class
        {
            if (obj is ClrObject wrapped) obj = wrapped.RealObject;
            strictness = obj is null or T ? ConversionStrictness.ImplExactMatch : ConversionStrictness.Failed;
            return obj as T;
        }
    }
}

namespace PHP.Core.Reflection
{
    public class DTypeDesc { }

    public class PhpTypeDesc : DTypeDesc
    {
        public readonly Type RealType;
        private PhpTypeDesc(Type type) { RealType = type; }
        public static PhpTypeDesc Create(RuntimeTypeHandle handle) => new(Type.GetTypeFromHandle(handle));
    }

    // A CLR object that is not a PHP value, as PHP code holds it.
    public class ClrObject
    {
        public readonly object RealObject;
        private ClrObject(object realObject) { RealObject = realObject; }

        public static object WrapDynamic(object obj) =>
            obj is null or bool or int or long or double or string or byte[] or PhpArray or PhpObject or PhpReference ? obj : new ClrObject(obj);
    }
}
