// Stand-in for the maker's DwrUtility library (not served): the key/value pair its callers build and read.
namespace DwrUtility
{
    public class KeyValue<TK, TV>
    {
        public KeyValue() { }

        public KeyValue(TK key, TV value)
        {
            Key = key;
            Value = value;
        }

        public TK Key { get; set; }

        public TV Value { get; set; }
    }

    public class KeyValue : KeyValue<string, string>
    {
        public KeyValue() { }

        public KeyValue(string key, string value) : base(key, value) { }
    }
}
