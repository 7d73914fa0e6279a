/*
 * Reads the string tables bundled with the client as Unity text resources and deserializes them
 * from JSON arrays into translation and localization rows. It also lists the string keys that must
 * be available from the embedded tables. WriteStringFile writes a table into the project's
 * Resources folder under the same file name that ReadStringFile loads.
 */
using System.Collections.Generic;
using mastermind.core.util;
using UnityEngine;

namespace mastermind.hol.gamedata.models.localization
{
    public static class EmbeddedStringsLoader
    {
        const string EMBED_LOCALIZATION_FILENAME = "localizations";
        const string EMBED_TRANSLATIONS_FILENAME = "translations";

        public static List<string> EmbeddedStrings()
        {
            // A new list is built on every call, so callers may change it freely.
            return new List<string>
            {
                "CLIENT_UPDATED_HEADER",
                "CLIENT_UPDATED_MSG",
                "ERROR_CANTCONNECT_TITLE",
                "ERROR_CANTCONNECT_BODY",
                "LOADING_DATA",
                "LOADING_GAME",
                "ERROR_LOGINFAILED_TITLE",
                "OK_BUTTON",
                "RETRY_BUTTON",
                "UPDATE_BUTTON",
                "GOOGLEPLAY_URL",
                "ITUNES_URL",
            };
        }

        private static string ReadStringFile(string fileName)
        {
            // Resources.Load takes the resource name without its extension and returns null when
            // no such asset exists. In that case the next line throws NullReferenceException.
            var asset = Resources.Load<TextAsset>(fileName);
            var data = asset.text;
            return data;
        }

        private static void WriteStringFile(string fileName, string contents)
        {
            var basePath = PathUtil.BaseDirectoryNamed("holclient");
            // For the name "translations" this gives {base}/hol/Assets/Resources/translations.txt.
            // That file is the resource ReadStringFile later loads by the bare name.
            var filePath = string.Format("{0}/hol/Assets/Resources/{1}.txt", basePath, fileName);
            System.IO.File.WriteAllText(filePath, contents);
        }

        public static List<StaticTranslation> LoadTranslations()
        {
            var data = ReadStringFile(EMBED_TRANSLATIONS_FILENAME);
            // The text must be a JSON array. Each element becomes one StaticTranslation row.
            return Newtonsoft.Json.JsonConvert.DeserializeObject<List<StaticTranslation>>(data);
        }

        public static List<StaticLocalization> LoadLocalizations()
        {
            var data = ReadStringFile(EMBED_LOCALIZATION_FILENAME);
            return Newtonsoft.Json.JsonConvert.DeserializeObject<List<StaticLocalization>>(data);
        }


    }
}
