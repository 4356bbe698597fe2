// Stand-in for LitJson (no registry here serves it): the members that tAPI's tools call, handing the parsing and
// the writing to Newtonsoft.Json.
using Newtonsoft.Json.Linq;

namespace LitJson
{
    public class JsonData
    {
        readonly JToken token;

        public JsonData() : this(new JObject()) { }

        internal JsonData(JToken token)
        {
            this.token = token;
        }

        public JsonData this[string key]
        {
            set { token[key] = value.token; }
        }

        public string ToJson()
        {
            return token.ToString();
        }

        public static implicit operator JsonData(string value)
        {
            return new JsonData(new JValue(value));
        }
    }

    public static class JsonMapper
    {
        public static JsonData ToObject(string json)
        {
            return new JsonData(JToken.Parse(json));
        }
    }
}
