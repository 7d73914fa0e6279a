/*
 * Converts objects that implement IDynamicModel to and from flat JSON objects that mix declared
 * properties with extra dynamic keys. WriteJson collects the model's dynamic keys plus every
 * public property not marked JsonIgnore, then reads each name from its property if one exists or
 * from ValueForKey otherwise. ReadJson reverses this: each JSON key goes to a writable property
 * matched as written or in its KeyToTitleCase form, and any key with no property is stored through
 * SetValueForKey.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;
using mastermind.hol.gamedata.models.common;
using System.Reflection;
using mastermind.core.util;
using mastermind.hol.gamedata.models;

namespace mastermind.hol.gamedata.util
{
    public class HolDynamicModelConverter : JsonConverter
    {
        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            var dynObject = new Dictionary<string, object>();
            var type = value.GetType();
            
            var keys = ((IDynamicModel)value).Keys;
            // The property names are appended to the list that Keys returns. A name that is both a
            // dynamic key and a property name makes dynObject.Add below throw on the duplicate.
            keys.AddRange(type.GetProperties().Where(x => !Attribute.IsDefined(x, typeof(JsonIgnoreAttribute))).Select(x => x.Name));
            
            foreach (var key in keys)
            {
                var prop = type.GetProperty(key);
                object dynValue;
                // When a name is both a property and a dynamic key, the property value is the one
                // written.
                if (prop != null) dynValue = prop.GetValue(value, null);
                else dynValue = ((IDynamicModel)value).ValueForKey(key);

                dynObject.Add(key, dynValue);
            }
            
            serializer.Serialize(writer, dynObject);
        }
        
        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            var model = serializer.Deserialize<Dictionary<string, object>>(reader);

            // The target type needs a public parameterless constructor. CanConvert has already
            // ensured that the cast to IDynamicModel in the else branch holds.
            var instance = Activator.CreateInstance(objectType);
            
            foreach (var key in model.Keys)
            {
                // The exact key is tried first, and the title-cased form only when no property has
                // that exact name.
                var prop = objectType.GetProperty(key) ?? objectType.GetProperty(key.KeyToTitleCase());
                if (prop != null)
                {
                    // A key that matches a read-only property is dropped; it is not passed on to
                    // SetValueForKey.
                    if (prop.CanWrite) {
						// The serializer converts JSON primitives (for example a long into an int
						// property), enums and nested objects; a null sets the property's default.
						prop.SetValue(instance, model[key] == null ? null : JToken.FromObject(model[key]).ToObject(prop.PropertyType, serializer), null);
                    }
                }
                else
                {
                    ((IDynamicModel)instance).SetValueForKey(key, model[key]);
                }
            }
            return instance;
        }
        
        public override bool CanConvert(Type objectType)
        {
            return typeof(IDynamicModel).IsAssignableFrom(objectType);
        }
    }
}
