using Newtonsoft.Json;
using System;
using Newtonsoft.Json.Linq;
using mastermind.hol.gamedata.models.common;
using mastermind.core.util;
using mastermind.hol.gamedata.models;
using mastermind.hol.gamedata.models.property;

namespace mastermind.hol.gamedata.util
{
    /// <summary>
    /// Reads static game properties whose "Value" may arrive as any JSON type, keeping it only when
    /// it is numeric.
    /// </summary>
    public class HolGamePropConverter : JsonConverter
    {
        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
			// Writes through a stub with an object-typed Value, so the output has the same shape
			// that ReadJson expects.
			var dynEntry = new StaticGamePropEntryStub();
			dynEntry.Name = ((StaticGamePropEntry)value).Name;
			dynEntry.Value = ((StaticGamePropEntry)value).Value;
			dynEntry.Id = ((StaticGamePropEntry)value).Id;

			serializer.Serialize(writer, dynEntry);
        }
        
        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            var model = new mastermind.hol.gamedata.models.property.StaticGamePropEntry();

            // deserialize a stub class so we can infer the value type.
            var reconstituedModel = serializer.Deserialize<StaticGamePropEntryStub>(reader);
            
	        model.Name = reconstituedModel.Name;
	        model.Id = reconstituedModel.Id;

			// Only value types (integers, doubles, bools) are converted to double, so true becomes
			// 1.0; strings, nested objects and a null or missing Value leave Value unset.
			if (reconstituedModel.Value != null && reconstituedModel.Value.GetType().IsValueType)
			{
				model.Value = Convert.ToDouble(reconstituedModel.Value);
			}
			
            return model;
        }
        
        public override bool CanConvert(Type objectType)
        {
            return objectType == typeof(mastermind.hol.gamedata.models.property.StaticGamePropEntry);
        }
        
        /// <summary>
        /// Value is typed object so Json.NET keeps whatever primitive the JSON holds, which
        /// ReadJson then inspects.
        /// </summary>
        internal class StaticGamePropEntryStub : StaticModel
        {
            public object Value { get; set; }
        }
    }
}
