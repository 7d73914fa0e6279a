/*
 * Converts enums to and from JSON. [Flags] enums are written as an array of member names and other
 * enums as a single string through the StringEnumConverter base. Reading resolves each name
 * through EnumForValue, which tries the exact spelling, then the KeyToTitleCase form, then upper
 * case, and gives null with a logged warning when none is defined. EnumForObject applies the same
 * flags-or-single rules to raw JSON text outside a serializer.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Reflection;
using mastermind.core.util;
namespace mastermind.hol.gamedata.util
{
    public class HolEnumConverter : StringEnumConverter
    {
        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            var type = value.GetType();
            if (type.GetCustomAttributes(typeof(FlagsAttribute), false).Length > 0)
            {
                if (value == null)
                {
                    writer.WriteNull();
                    return;
                }
                var values = new List<string>();
                // Enum.GetValues returns members sorted by value, so names come out in that order,
                // each one for which Has reports true.
                foreach (var flagValue in Enum.GetValues(type))
                {
                    if (((Enum)value).Has(flagValue))
                    {
                        values.Add(Enum.GetName(type, flagValue));
                    }
                }
                serializer.Serialize(writer, values);
            }
            else
            {
                base.WriteJson(writer, value, serializer);
            }
        }
        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            if (objectType.GetCustomAttributes(typeof(FlagsAttribute), false).Length > 0)
            {
                var values = serializer.Deserialize<List<string>>(reader);
                // Set bits are OR-ed into an int. The (int) unboxing of each parsed value requires
                // the flags enum to have an int underlying type.
                int intVal = 0;
                foreach (var flagSource in values)
                {
                    var flagValue = HolEnumConverter.EnumForValue(objectType, flagSource);
                    // Unknown names come back as null and are skipped, so ["A","Unknown"] yields
                    // just A and an empty array yields 0.
                    if (flagValue != null) intVal |= (int)flagValue;
                }
                
                return Enum.ToObject(objectType, intVal);
            }
            // A null, empty or non-string token, such as a number, gives reader.Value as string ==
            // null and keeps the existing value.
            if (string.IsNullOrEmpty(reader.Value as string))
            {
                return existingValue;
            }
            // This returns null when no spelling of the name is defined on the enum.
            return EnumForValue(objectType, (string)reader.Value);
        }
        public override bool CanConvert(Type objectType)
        {
            return objectType.IsEnum;
        }
        
        public static object EnumForObject(Type type, string enumObject)
        {
            if (type.GetCustomAttributes(typeof(FlagsAttribute), false).Length > 0)
            {
                var values = JsonConvert.DeserializeObject<List<string>>(enumObject);
                int intVal = 0;
                foreach (var flagSource in values)
                {
                    var flagValue = HolEnumConverter.EnumForValue(type, flagSource);
                    if (flagValue != null) intVal |= (int)flagValue;
                }

                return Enum.ToObject(type, intVal);
            }
            return EnumForValue(type, enumObject);
        }
        
        /// <summary>
        /// The three spellings are tried in a fixed order, exact, title-cased, then upper-cased,
        /// and the first defined one wins. Enum.IsDefined throws on a null name, so callers must
        /// pass a string.
        /// </summary>
        public static object EnumForValue(Type type, string enumName)
        {
            object result = null;
            if (Enum.IsDefined(type, enumName)) result = Enum.Parse(type, enumName);
            if (result == null)
            {
                var pascalCase = enumName.KeyToTitleCase();
                if (Enum.IsDefined(type, pascalCase)) result = Enum.Parse(type, pascalCase);
            }
            if (result == null && Enum.IsDefined(type, enumName.ToUpper())) result = Enum.Parse(type, enumName.ToUpper());
            // The literal "null" and the empty string give a null result without logging a
            // warning.
            if (result == null && enumName != "null" && string.IsNullOrEmpty(enumName) == false) Logger.Warn("Enum for name: {0} was not found on type {1}", enumName, type);
            
            return result;
        }
    }
}
