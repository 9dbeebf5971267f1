/*
 * Finds the first "*_certcaps.json" file in the module documents directory and returns the JSON
 * text under its top-level "data" property. ListExists does the lookup and keeps the found path in
 * a field. ReadOeAlgoFullList calls it first, so the path it reads always comes from a fresh
 * check.
 */
using CmvpResources.Services;
using System.Text.Json;

namespace CavpCertSystem.Services
{
    public class JsonCavpOeAlgoFullProvider : ICavpOeAlgoFullProvider
    {
        private CmvpDirectoryService _cmvpDirectoryService;
        private string _listFilename;

        public JsonCavpOeAlgoFullProvider(CmvpDirectoryService cmvpDirectoryService)
        {
            _cmvpDirectoryService = cmvpDirectoryService;
        }

        public bool ListExists()
        {
            // Cleared first so that a failed lookup leaves no earlier path behind.
            _listFilename = "";
            string[] certcapsFileList = Directory.GetFiles(_cmvpDirectoryService.ModDocsDirectory, "*_certcaps.json");
            if (certcapsFileList.Length == 0)
            {
                return false;
            }
            // Only the first match is used; any other matching files are ignored.
            string fileName = certcapsFileList[0];
            if (!File.Exists(fileName))
            {
                return false;
            }
            _listFilename = fileName;
            return true;
        }

        public string ReadOeAlgoFullList()
        {
            if (!ListExists())
            {
                // A missing file gives an empty string rather than an exception; a file without
                // "data" throws instead.
                return "";
            }
            string jsonString = File.ReadAllText(_listFilename);
            using JsonDocument jsonDoc = JsonDocument.Parse(jsonString);
            var jsonEle = jsonDoc.RootElement;
            if (!jsonEle.TryGetProperty("data", out JsonElement cavpOeAlgoFullListEle))
            {
                throw new Exception("No data Property in CavpOeAlgoFull File: " + _listFilename);
            }
            // ToString on the element returns its raw JSON text, so a "data" array comes back as
            // the array's JSON, ready for the caller to deserialize.
            return cavpOeAlgoFullListEle.ToString();
        }
    }
}
