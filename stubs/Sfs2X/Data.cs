// The project's replacement of the SmartFoxServer 2X client library (own code, not the real library):
// SFSObject and SFSArray, typed containers whose values keep their type (int, long, double, bool,
// utf string, text, object, array). A Get of another type converts where that makes sense; a missing
// key gives the type's default. ToJson() gives plain JSON; the typed wire form is in Wire.cs.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace Sfs2X.Entities.Data
{
    /// <summary>The type a value was put with.</summary>
    public enum SFSDataType { Null, Int, Long, Double, Bool, UtfString, Text, SFSObject, SFSArray }

    /// <summary>A value with the type it was put with.</summary>
    public sealed class SFSDataWrapper
    {
        public SFSDataType Type { get; }
        public object Data { get; }
        public SFSDataWrapper(SFSDataType type, object data) { Type = data == null ? SFSDataType.Null : type; Data = data; }

        internal static readonly SFSDataWrapper Null = new SFSDataWrapper(SFSDataType.Null, null);

        internal int AsInt()
        {
            switch (Data)
            {
                case int i: return i;
                case long l: return unchecked((int)l);
                case double d: return double.IsFinite(d) ? (int)d : 0;
                case bool b: return b ? 1 : 0;
                case string s: return double.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out var v) && double.IsFinite(v) ? (int)v : 0;
                default: return 0;
            }
        }

        internal long AsLong()
        {
            switch (Data)
            {
                case int i: return i;
                case long l: return l;
                case double d: return double.IsFinite(d) ? (long)d : 0;
                case bool b: return b ? 1 : 0;
                case string s:
                    if (long.TryParse(s, NumberStyles.Integer, CultureInfo.InvariantCulture, out var l2)) return l2;
                    return double.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out var v) && double.IsFinite(v) ? (long)v : 0;
                default: return 0;
            }
        }

        internal double AsDouble()
        {
            switch (Data)
            {
                case int i: return i;
                case long l: return l;
                case double d: return d;
                case bool b: return b ? 1 : 0;
                case string s: return double.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out var v) ? v : 0;
                default: return 0;
            }
        }

        internal bool AsBool()
        {
            switch (Data)
            {
                case bool b: return b;
                case int i: return i != 0;
                case long l: return l != 0;
                case double d: return d != 0;
                case string s: return s.Trim().Equals("true", StringComparison.OrdinalIgnoreCase) || s.Trim() == "1";
                default: return false;
            }
        }

        internal string AsString()
        {
            switch (Data)
            {
                case string s: return s;
                case bool b: return b ? "true" : "false";
                case int i: return i.ToString(CultureInfo.InvariantCulture);
                case long l: return l.ToString(CultureInfo.InvariantCulture);
                case double d: return d.ToString("R", CultureInfo.InvariantCulture);
                default: return null;
            }
        }
    }

    public interface ISFSObject
    {
        void PutInt(string key, int value);
        void PutLong(string key, long value);
        void PutDouble(string key, double value);
        void PutBool(string key, bool value);
        void PutUtfString(string key, string value);
        void PutText(string key, string value);
        void PutSFSObject(string key, ISFSObject value);
        void PutSFSArray(string key, ISFSArray value);
        int GetInt(string key);
        long GetLong(string key);
        double GetDouble(string key);
        bool GetBool(string key);
        string GetUtfString(string key);
        string GetText(string key);
        ISFSObject GetSFSObject(string key);
        ISFSArray GetSFSArray(string key);
        bool ContainsKey(string key);
        string[] GetKeys();
        int Size();
        string ToJson();
        /// <summary>The typed value under key, or null when there is none.</summary>
        SFSDataWrapper GetData(string key);
        void Put(string key, SFSDataWrapper value);
    }

    public interface ISFSArray
    {
        void AddInt(int value);
        void AddLong(long value);
        void AddDouble(double value);
        void AddBool(bool value);
        void AddUtfString(string value);
        void AddText(string value);
        void AddSFSObject(ISFSObject value);
        void AddSFSArray(ISFSArray value);
        int GetInt(int index);
        long GetLong(int index);
        double GetDouble(int index);
        bool GetBool(int index);
        string GetUtfString(int index);
        string GetText(int index);
        ISFSObject GetSFSObject(int index);
        ISFSArray GetSFSArray(int index);
        int Size();
        string ToJson();
        /// <summary>The typed value at index.</summary>
        SFSDataWrapper GetWrappedElementAt(int index);
        void Add(SFSDataWrapper value);
    }

    public class SFSObject : ISFSObject
    {
        // Dictionary keeps insertion order while nothing is removed; a replaced key keeps its place.
        private readonly Dictionary<string, SFSDataWrapper> data = new Dictionary<string, SFSDataWrapper>();

        public SFSObject() { }
        public static SFSObject NewInstance() => new SFSObject();

        /// <summary>From plain JSON: whole numbers become int (long when too big), other numbers double,
        /// strings utf strings, objects and arrays SFSObject/SFSArray.</summary>
        public static ISFSObject NewFromJsonData(string json) => Sfs2X.Protocol.Wire.FromPlainJson(json);

        public void Put(string key, SFSDataWrapper value)
        {
            if (key == null) throw new ArgumentNullException(nameof(key));
            data[key] = value ?? SFSDataWrapper.Null;
        }

        public void PutInt(string key, int value) => Put(key, new SFSDataWrapper(SFSDataType.Int, value));
        public void PutLong(string key, long value) => Put(key, new SFSDataWrapper(SFSDataType.Long, value));
        public void PutDouble(string key, double value) => Put(key, new SFSDataWrapper(SFSDataType.Double, value));
        public void PutBool(string key, bool value) => Put(key, new SFSDataWrapper(SFSDataType.Bool, value));
        public void PutUtfString(string key, string value) => Put(key, new SFSDataWrapper(SFSDataType.UtfString, value));
        public void PutText(string key, string value) => Put(key, new SFSDataWrapper(SFSDataType.Text, value));
        public void PutSFSObject(string key, ISFSObject value) => Put(key, new SFSDataWrapper(SFSDataType.SFSObject, value));
        public void PutSFSArray(string key, ISFSArray value) => Put(key, new SFSDataWrapper(SFSDataType.SFSArray, value));

        public SFSDataWrapper GetData(string key) => key != null && data.TryGetValue(key, out var w) ? w : null;
        private SFSDataWrapper W(string key) => GetData(key) ?? SFSDataWrapper.Null;

        /// <summary>
        /// Every getter here converts from the stored type, so reading an int from a long, a double
        /// or a numeric string succeeds. The SmartFoxServer 2X library casts the stored value
        /// instead, and throws InvalidCastException when the type differs.
        /// </summary>
        public int GetInt(string key) => W(key).AsInt();
        public long GetLong(string key) => W(key).AsLong();
        public double GetDouble(string key) => W(key).AsDouble();
        public bool GetBool(string key) => W(key).AsBool();
        public string GetUtfString(string key) => W(key).AsString();
        public string GetText(string key) => W(key).AsString();
        public ISFSObject GetSFSObject(string key) => W(key).Data as ISFSObject;
        public ISFSArray GetSFSArray(string key) => W(key).Data as ISFSArray;

        public bool ContainsKey(string key) => key != null && data.ContainsKey(key);
        public string[] GetKeys() { var keys = new string[data.Count]; data.Keys.CopyTo(keys, 0); return keys; }
        public int Size() => data.Count;
        public string ToJson() => Sfs2X.Protocol.Wire.ToPlainJson(this);
        public override string ToString() => ToJson();
    }

    public class SFSArray : ISFSArray
    {
        private readonly List<SFSDataWrapper> data = new List<SFSDataWrapper>();

        public SFSArray() { }
        public static SFSArray NewInstance() => new SFSArray();

        public void Add(SFSDataWrapper value) => data.Add(value ?? SFSDataWrapper.Null);
        public void AddInt(int value) => Add(new SFSDataWrapper(SFSDataType.Int, value));
        public void AddLong(long value) => Add(new SFSDataWrapper(SFSDataType.Long, value));
        public void AddDouble(double value) => Add(new SFSDataWrapper(SFSDataType.Double, value));
        public void AddBool(bool value) => Add(new SFSDataWrapper(SFSDataType.Bool, value));
        public void AddUtfString(string value) => Add(new SFSDataWrapper(SFSDataType.UtfString, value));
        public void AddText(string value) => Add(new SFSDataWrapper(SFSDataType.Text, value));
        public void AddSFSObject(ISFSObject value) => Add(new SFSDataWrapper(SFSDataType.SFSObject, value));
        public void AddSFSArray(ISFSArray value) => Add(new SFSDataWrapper(SFSDataType.SFSArray, value));

        /// <summary>An index outside the array throws, as a list does.</summary>
        public SFSDataWrapper GetWrappedElementAt(int index) => data[index];

        public int GetInt(int index) => data[index].AsInt();
        public long GetLong(int index) => data[index].AsLong();
        public double GetDouble(int index) => data[index].AsDouble();
        public bool GetBool(int index) => data[index].AsBool();
        public string GetUtfString(int index) => data[index].AsString();
        public string GetText(int index) => data[index].AsString();
        public ISFSObject GetSFSObject(int index) => data[index].Data as ISFSObject;
        public ISFSArray GetSFSArray(int index) => data[index].Data as ISFSArray;

        public int Size() => data.Count;
        public string ToJson() => Sfs2X.Protocol.Wire.ToPlainJson(this);
        public override string ToString() => ToJson();
    }
}
