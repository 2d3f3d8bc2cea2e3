// The project's replacement of the SmartFoxServer 2X client library (own code, not the real library):
// SFSLitJson.JsonMapper hands on to the LitJson package (namespace LitJson). The name JsonData in
// src/ resolves to LitJson.JsonData through a global using alias in src/Games.csproj.
namespace SFSLitJson
{
    public static class JsonMapper
    {
        public static T ToObject<T>(string json) => LitJson.JsonMapper.ToObject<T>(json);
        public static LitJson.JsonData ToObject(string json) => LitJson.JsonMapper.ToObject(json);
        public static string ToJson(object obj) => LitJson.JsonMapper.ToJson(obj);
    }
}
