// Stand-in for the LitJson library (JsonMapper, JsonData): the members the project calls, handing on to Newtonsoft.Json.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace LitJson {

    public static class JsonMapper {
        /// <summary>Parses JSON text into a JsonData tree (numbers as double/long, dates left as strings).</summary>
        public static JsonData ToObject(string json) {
            using (JsonTextReader reader = new JsonTextReader(new StringReader(json))) {
                reader.DateParseHandling = DateParseHandling.None;
                reader.FloatParseHandling = FloatParseHandling.Double;
                return JsonData.Wrap(JToken.ReadFrom(reader));
            }
        }
    }

    public class JsonData {
        readonly JToken m_Token;

        JsonData(JToken token) { m_Token = token; }

        internal static JsonData Wrap(JToken token) {
            return token == null || token.Type == JTokenType.Null ? null : new JsonData(token);
        }

        /// <summary>Object property; a missing key throws KeyNotFoundException, as LitJson does.</summary>
        public JsonData this[string key] {
            get {
                JObject obj = m_Token as JObject;
                if (obj == null) { throw new InvalidOperationException("Instance of JsonData is not a dictionary"); }
                JToken value;
                if (!obj.TryGetValue(key, out value)) { throw new KeyNotFoundException("The given key '" + key + "' was not present in the dictionary."); }
                return Wrap(value);
            }
        }

        /// <summary>Array element.</summary>
        public JsonData this[int index] {
            get {
                JArray array = m_Token as JArray;
                if (array != null) { return Wrap(array[index]); }
                throw new InvalidOperationException("Instance of JsonData is not a list");
            }
        }

        /// <summary>Array length.</summary>
        public int Count {
            get {
                if (m_Token is JArray) { return ((JArray)m_Token).Count; }
                throw new InvalidOperationException("Instance of JsonData is not a collection");
            }
        }

        /// <summary>Plain text of a string, number or bool ("True"/"False").</summary>
        public override string ToString() {
            JValue value = (JValue)m_Token;
            switch (value.Type) {
                case JTokenType.Boolean: return (bool)value.Value ? "True" : "False";
                case JTokenType.String: return (string)value.Value;
                default: return Convert.ToString(value.Value, CultureInfo.InvariantCulture);
            }
        }
    }
}
