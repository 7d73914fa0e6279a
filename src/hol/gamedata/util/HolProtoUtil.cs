/*
 * Wraps protobuf-net serialization to files, byte arrays and Base64 strings. Before its first use
 * it registers every [ProtoContract] type in the requested type's assembly with
 * RuntimeTypeModel.Default. Each public method calls SetupModel first, and a static flag makes
 * that registration run once per process for whichever type arrives first, so contracts in other
 * assemblies are never added later. Registration maps members by their ProtoMember tags and
 * subtypes by the ProtoInclude tags on their ancestors, in name order.
 */
using mastermind.hol.gamedata.models;
using System;
using System.Collections.Generic;
using System.Linq;
using ProtoBuf.Meta;
using System.IO;
using ProtoBuf;
using System.Reflection;
using System.Diagnostics;
using mastermind.hol.gamedata.models.common;
using mastermind.hol.gamedata.models.property;

namespace mastermind.hol.gamedata.util
{
    public static class HolProtoUtil
    {
        /// <summary>
        /// Set at the start of the first SetupModel, so every later call returns immediately, even
        /// if that first registration threw partway.
        /// </summary>
        private static bool _modelCreated;

        public static void Serialize<T>(T dataModel, string outputPath)
        {
            SetupModel(typeof(T));
            // FileMode.Create truncates an existing file at outputPath.
            using (var file = new FileStream(outputPath, FileMode.Create))
            {
                Serializer.Serialize<T>(file, dataModel);
            }
        }

        public static string SerializeToString<T>(T dataModel)
        {
            string ret = null;
            SetupModel(typeof(T));
            using (var file = new MemoryStream())
            {
                Serializer.Serialize<T>(file, dataModel);
                file.Flush();
                file.Position = 0;
                // ToArray copies the whole buffer whatever the stream position is, and the result
                // is Base64 so it can travel as text; DeserializeFromString reverses this.
                ret = Convert.ToBase64String(file.ToArray());
            }
            
            return ret;
        }

        public static T Deserialize<T>(string inputPath)
        {
            SetupModel(typeof(T));
            // FileMode.Open throws when the file does not exist.
            using (var file = new FileStream(inputPath, FileMode.Open))
            {
                return Serializer.Deserialize<T>(file);
            }
        }

        public static T DeserializeFromString<T>(string input)
        {
            SetupModel(typeof(T));
            var bytes = Convert.FromBase64String(input);
            using (var file = new MemoryStream(bytes))
            {
                file.Seek(0, SeekOrigin.Begin);
                return Serializer.Deserialize<T>(file);
            }
        }

        public static T Deserialize<T>(byte[] bytes)
        {
            SetupModel(typeof(T));
            using (var stream = new MemoryStream(bytes))
            {
                return Serializer.Deserialize<T>(stream);
            }
        }

        private static void SetupModel(System.Type sourceModel)
        {
			if (HolProtoUtil._modelCreated) return;
	        var stopWatch = Stopwatch.StartNew();
			HolProtoUtil._modelCreated = true;
            var sourceAssembly = Assembly.GetAssembly(sourceModel);
            var sourceAssemblies = new List<Assembly>() { sourceAssembly };
            var types = new List<System.Type>();

            sourceAssemblies.ForEach(x => types.AddRange(x.GetTypes().ToList()));

            // This is a lazy query, evaluated again by both loops below. Ordering by name keeps
            // registration deterministic between runs.
            var protoContracts = types.Where(x => Attribute.GetCustomAttribute(x, typeof(ProtoContractAttribute)) != null).OrderBy(x => x.Name);
            foreach (var contractType in protoContracts)
            {
                // With applyDefaultBehaviour false, protobuf-net does not read attributes itself,
                // so each member must be added explicitly below. Adding a type that is already
                // known returns its existing MetaType.
                var mtype = RuntimeTypeModel.Default.Add(contractType, false);
                // DeclaredOnly leaves inherited members to the base type's own registration, and
                // the base type reaches its subtypes through AddSubType in the second pass.
                foreach (var prop in contractType.GetProperties(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public).OrderBy(x => x.Name))
                {
                    var protoAttribute = Attribute.GetCustomAttribute(prop, typeof(ProtoMemberAttribute)) as ProtoMemberAttribute;
                    if (protoAttribute != null)
                    {
                        // Members whose tag is 0 or negative are skipped.
                        if (protoAttribute.Tag > 0) mtype.AddField(protoAttribute.Tag, prop.Name);
                    }
                }
                foreach (var field in contractType.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public).OrderBy(x => x.Name))
                {
                    var protoAttribute = Attribute.GetCustomAttribute(field, typeof(ProtoMemberAttribute)) as ProtoMemberAttribute;
                    if (protoAttribute != null)
                    {
                        if (protoAttribute.Tag > 0) mtype.AddField(protoAttribute.Tag, field.Name);
                    }
                }
            }

            foreach (var prototype in protoContracts)
            {
                var mtype = RuntimeTypeModel.Default.Add(prototype, false);

                // IsSubclassOf also matches indirect descendants, but only a descendant that is
                // named as KnownType in this type's own ProtoInclude list is added.
                foreach (var subType in types.Where(x => x.IsSubclassOf(prototype)).OrderBy(x => x.Name))
                {
                    var subTypeAttributes = Attribute.GetCustomAttributes(prototype, typeof(ProtoIncludeAttribute)) as ProtoIncludeAttribute[];
                    if (subTypeAttributes != null)
                    {
                        var subTypeAttribute = subTypeAttributes.FirstOrDefault(x => x.KnownType == subType);
                        if (subTypeAttribute != null)
                        {
                            if (subTypeAttribute.Tag > 0) mtype.AddSubType(subTypeAttribute.Tag, subType);
                        }
                    }
                }
            }

            // With AutoCompile off, the model is not compiled automatically and protobuf-net runs
            // it without that step.
            ProtoBuf.Meta.RuntimeTypeModel.Default.AutoCompile = false;
            stopWatch.Stop();
        }
    }
}
