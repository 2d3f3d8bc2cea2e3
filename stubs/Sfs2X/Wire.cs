// The project's replacement of the SmartFoxServer 2X client library (own code, not the real library):
// the wire form shared by the client (SmartFox) and the server stand-in (stubs/GameServer).
//
// One TCP connection, one JSON message per line (UTF-8, '\n'). A message is an SFSObject in the
// typed encoding: an object is {"key": [tag, value], ...}, an array is [[tag, value], ...], with tag
// "i" int, "l" long, "d" double, "b" bool, "s" utf string, "t" text, "o" object, "a" array, "n" null.
// Every message has the key "c" (utf): its kind, one of the Msg constants; the other keys per kind:
//   client -> server
//     login    user (s), pass (s), zone (s), params (o)
//     logout   -
//     join     room (s: the room's name)
//     ext      cmd (s), params (o), room (i: room id; -1 = zone level)
//   server -> client
//     login        user (o: id i, name s), data (o: what the server sends back)
//     login_error  message (s)
//     logout       -
//     join         room (o: id i, name s)
//     join_error   message (s)
//     ext          cmd (s), params (o), room (o: id i, name s; absent = zone level)
using System;
using System.Buffers;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using Sfs2X.Entities.Data;

namespace Sfs2X.Protocol
{
    /// <summary>Message kinds and keys of the wire form (see the top of Wire.cs).</summary>
    public static class Msg
    {
        public const string Kind = "c";
        public const string Login = "login";
        public const string LoginError = "login_error";
        public const string Logout = "logout";
        public const string Join = "join";
        public const string JoinError = "join_error";
        public const string Ext = "ext";
    }

    public static class Wire
    {
        private static readonly JsonWriterOptions WriterOptions = new JsonWriterOptions
        {
            Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping, // still escapes control characters, so no raw '\n'
            Indented = false,
        };

        /// <summary>UTF-8 without a byte order mark, for the line streams of both ends.</summary>
        public static readonly Encoding Utf8 = new UTF8Encoding(false);

        // ---- typed form (the wire) ----

        /// <summary>The message as one line of typed JSON (without the '\n').</summary>
        public static string Encode(ISFSObject obj) => Write(w => WriteTypedObject(w, obj));

        /// <summary>A line of typed JSON back into an SFSObject; throws FormatException when it is not one.</summary>
        public static SFSObject Decode(string line)
        {
            try
            {
                using var doc = JsonDocument.Parse(line);
                return ReadTypedObject(doc.RootElement);
            }
            catch (JsonException e) { throw new FormatException("not a message: " + e.Message, e); }
            catch (InvalidOperationException e) { throw new FormatException("not a message: " + e.Message, e); }
        }

        private static string Write(Action<Utf8JsonWriter> body)
        {
            var buffer = new ArrayBufferWriter<byte>();
            using (var w = new Utf8JsonWriter(buffer, WriterOptions)) body(w);
            return Utf8.GetString(buffer.WrittenSpan);
        }

        private static void WriteTypedObject(Utf8JsonWriter w, ISFSObject obj)
        {
            w.WriteStartObject();
            foreach (var key in obj.GetKeys())
            {
                w.WritePropertyName(key);
                WriteTyped(w, obj.GetData(key));
            }
            w.WriteEndObject();
        }

        private static void WriteTypedArray(Utf8JsonWriter w, ISFSArray arr)
        {
            w.WriteStartArray();
            for (int i = 0; i < arr.Size(); i++) WriteTyped(w, arr.GetWrappedElementAt(i));
            w.WriteEndArray();
        }

        private static void WriteTyped(Utf8JsonWriter w, SFSDataWrapper v)
        {
            w.WriteStartArray();
            switch (v?.Type ?? SFSDataType.Null)
            {
                case SFSDataType.Int: w.WriteStringValue("i"); w.WriteNumberValue((int)v.Data); break;
                case SFSDataType.Long: w.WriteStringValue("l"); w.WriteNumberValue((long)v.Data); break;
                case SFSDataType.Double: w.WriteStringValue("d"); WriteDouble(w, (double)v.Data); break;
                case SFSDataType.Bool: w.WriteStringValue("b"); w.WriteBooleanValue((bool)v.Data); break;
                case SFSDataType.UtfString: w.WriteStringValue("s"); w.WriteStringValue((string)v.Data); break;
                case SFSDataType.Text: w.WriteStringValue("t"); w.WriteStringValue((string)v.Data); break;
                case SFSDataType.SFSObject: w.WriteStringValue("o"); WriteTypedObject(w, (ISFSObject)v.Data); break;
                case SFSDataType.SFSArray: w.WriteStringValue("a"); WriteTypedArray(w, (ISFSArray)v.Data); break;
                default: w.WriteStringValue("n"); w.WriteNullValue(); break;
            }
            w.WriteEndArray();
        }

        // JSON has no NaN or infinities: those travel as strings and are read back by double.Parse.
        private static void WriteDouble(Utf8JsonWriter w, double d)
        {
            if (double.IsFinite(d)) w.WriteNumberValue(d);
            else w.WriteStringValue(d.ToString(CultureInfo.InvariantCulture));
        }

        private static SFSObject ReadTypedObject(JsonElement e)
        {
            if (e.ValueKind != JsonValueKind.Object) throw new FormatException("expected an object");
            var obj = new SFSObject();
            foreach (var p in e.EnumerateObject()) obj.Put(p.Name, ReadTyped(p.Value));
            return obj;
        }

        private static SFSArray ReadTypedArray(JsonElement e)
        {
            if (e.ValueKind != JsonValueKind.Array) throw new FormatException("expected an array");
            var arr = new SFSArray();
            foreach (var item in e.EnumerateArray()) arr.Add(ReadTyped(item));
            return arr;
        }

        private static SFSDataWrapper ReadTyped(JsonElement e)
        {
            if (e.ValueKind != JsonValueKind.Array || e.GetArrayLength() != 2 || e[0].ValueKind != JsonValueKind.String)
                throw new FormatException("expected [tag, value]");
            var v = e[1];
            if (v.ValueKind == JsonValueKind.Null) return new SFSDataWrapper(SFSDataType.Null, null);
            switch (e[0].GetString())
            {
                case "i": return new SFSDataWrapper(SFSDataType.Int, v.GetInt32());
                case "l": return new SFSDataWrapper(SFSDataType.Long, v.GetInt64());
                case "d":
                    return new SFSDataWrapper(SFSDataType.Double, v.ValueKind == JsonValueKind.String
                        ? double.Parse(v.GetString(), CultureInfo.InvariantCulture) : v.GetDouble());
                case "b": return new SFSDataWrapper(SFSDataType.Bool, v.GetBoolean());
                case "s": return new SFSDataWrapper(SFSDataType.UtfString, v.GetString());
                case "t": return new SFSDataWrapper(SFSDataType.Text, v.GetString());
                case "o": return new SFSDataWrapper(SFSDataType.SFSObject, ReadTypedObject(v));
                case "a": return new SFSDataWrapper(SFSDataType.SFSArray, ReadTypedArray(v));
                case "n": return new SFSDataWrapper(SFSDataType.Null, null);
                default: throw new FormatException("unknown tag " + e[0].GetString());
            }
        }

        // ---- plain form (ToJson, NewFromJsonData) ----

        public static string ToPlainJson(ISFSObject obj) => Write(w => WritePlainObject(w, obj));
        public static string ToPlainJson(ISFSArray arr) => Write(w => WritePlainArray(w, arr));

        private static void WritePlainObject(Utf8JsonWriter w, ISFSObject obj)
        {
            w.WriteStartObject();
            foreach (var key in obj.GetKeys())
            {
                w.WritePropertyName(key);
                WritePlain(w, obj.GetData(key));
            }
            w.WriteEndObject();
        }

        private static void WritePlainArray(Utf8JsonWriter w, ISFSArray arr)
        {
            w.WriteStartArray();
            for (int i = 0; i < arr.Size(); i++) WritePlain(w, arr.GetWrappedElementAt(i));
            w.WriteEndArray();
        }

        private static void WritePlain(Utf8JsonWriter w, SFSDataWrapper v)
        {
            switch (v?.Type ?? SFSDataType.Null)
            {
                case SFSDataType.Int: w.WriteNumberValue((int)v.Data); break;
                case SFSDataType.Long: w.WriteNumberValue((long)v.Data); break;
                case SFSDataType.Double: WriteDouble(w, (double)v.Data); break;
                case SFSDataType.Bool: w.WriteBooleanValue((bool)v.Data); break;
                case SFSDataType.UtfString:
                case SFSDataType.Text: w.WriteStringValue((string)v.Data); break;
                case SFSDataType.SFSObject: WritePlainObject(w, (ISFSObject)v.Data); break;
                case SFSDataType.SFSArray: WritePlainArray(w, (ISFSArray)v.Data); break;
                default: w.WriteNullValue(); break;
            }
        }

        public static SFSObject FromPlainJson(string json)
        {
            using var doc = JsonDocument.Parse(json);
            if (doc.RootElement.ValueKind != JsonValueKind.Object) throw new FormatException("expected a JSON object");
            return (SFSObject)ReadPlain(doc.RootElement).Data;
        }

        private static SFSDataWrapper ReadPlain(JsonElement e)
        {
            switch (e.ValueKind)
            {
                case JsonValueKind.Object:
                    var obj = new SFSObject();
                    foreach (var p in e.EnumerateObject()) obj.Put(p.Name, ReadPlain(p.Value));
                    return new SFSDataWrapper(SFSDataType.SFSObject, obj);
                case JsonValueKind.Array:
                    var arr = new SFSArray();
                    foreach (var item in e.EnumerateArray()) arr.Add(ReadPlain(item));
                    return new SFSDataWrapper(SFSDataType.SFSArray, arr);
                case JsonValueKind.String: return new SFSDataWrapper(SFSDataType.UtfString, e.GetString());
                case JsonValueKind.True: return new SFSDataWrapper(SFSDataType.Bool, true);
                case JsonValueKind.False: return new SFSDataWrapper(SFSDataType.Bool, false);
                case JsonValueKind.Number:
                    if (e.TryGetInt32(out int i)) return new SFSDataWrapper(SFSDataType.Int, i);
                    if (e.TryGetInt64(out long l)) return new SFSDataWrapper(SFSDataType.Long, l);
                    return new SFSDataWrapper(SFSDataType.Double, e.GetDouble());
                default: return new SFSDataWrapper(SFSDataType.Null, null);
            }
        }

        // ---- helpers for the entities carried in messages ----

        public static SFSObject Entity(int id, string name)
        {
            var o = new SFSObject();
            o.PutInt("id", id);
            o.PutUtfString("name", name);
            return o;
        }
    }
}
