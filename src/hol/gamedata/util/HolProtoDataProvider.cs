/*
 * Loads static game data from protobuf, given either as a Base64 string or as a file, and passes
 * the decoded HolDataModel to the inherited LoadModel. The file bytes first go through
 * HolDataModelLoader, and a file that can't be read is logged while the provider returns itself
 * without loading anything.
 */
using mastermind.hol.gamedata.models;
using mastermind.hol.gamedata.models.common;
using mastermind.core.util;
using System;
using ProtoBuf.Meta;
using System.IO;
using ProtoBuf;

namespace mastermind.hol.gamedata.util
{
    public class HolProtoDataProvider : HolDataProvider
    {
        
        public IStaticDataProvider LoadString(string input)
        {
            // Convert.FromBase64String throws FormatException on text that is not valid Base64.
            var model = HolProtoUtil.DeserializeFromString<HolDataModel>(input);
            return LoadModel(model);
        }

        public IStaticDataProvider LoadPath(string sourcePath, string passphrase = null)
        {
            byte[] dataBytes;
            try
            {
                dataBytes = File.ReadAllBytes(sourcePath);
            }
            catch (Exception e)
            {
                // Any read failure, including a missing file or a denied access, is logged and
                // swallowed, unlike the SQLite provider, which throws on a missing file.
                Logger.Log("tried loading data at: {0}, got: {1}", sourcePath, e);
                return this;
            }
			string dataHash;
			// The raw file bytes pass through the loader before protobuf parsing; the data
			// hash it outputs is not used.
			var protoBytes = HolDataModelLoader.LoadProtoBytesFromBytes(dataBytes, true, String.Empty, Environment.CurrentDirectory, false, out dataHash);
			return LoadModel(HolProtoUtil.Deserialize<HolDataModel>(protoBytes));
		}
	}
}
