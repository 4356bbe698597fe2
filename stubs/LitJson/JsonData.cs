// Stand-in for LitJson (no registry here serves it): the members that tAPI's tools call, handing the parsing and
// the writing to Newtonsoft.Json.
using System;
using System.Collections.Generic;
using System.Linq;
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
            get
            {
                if (!Has(key))
                    throw new KeyNotFoundException("The key " + key + " is not in the object.");
                return new JsonData(token[key]);
            }
            set { token[key] = value.token; }
        }

        public JsonData this[int index]
        {
            get { return new JsonData(token[index]); }
        }

        public int Count
        {
            get { return token.Count(); }
        }

        public bool Has(string key)
        {
            return token is JObject && ((JObject)token).ContainsKey(key);
        }

        /// <summary>
        /// LitJson's ToJson writes compact JSON by default. Here JToken.ToString() writes indented
        /// JSON, so a blank ModInfo.json packed with this stub spans several lines.
        /// </summary>
        public string ToJson()
        {
            return token.ToString();
        }

        public static implicit operator JsonData(string value)
        {
            return new JsonData(new JValue(value));
        }

        public static explicit operator string(JsonData data)
        {
            return (string)data.token;
        }
    }

    public class JsonException : Exception
    {
        public JsonException(string message, Exception inner) : base(message, inner) { }
    }

    public static class JsonMapper
    {
        public static JsonData ToObject(string json)
        {
            return new JsonData(JToken.Parse(json));
        }
    }
}
