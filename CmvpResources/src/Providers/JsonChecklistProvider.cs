/*
 * Reads and writes a checklist stored as a .ckt JSON file with top-level Name, Version and
 * Checklist properties. SetChecklist must run first: it validates the file and stores the name,
 * path and version that GetChecklist, SaveChecklist and GetVersion then use. GetChecklist parses
 * the file again on each call, and SaveChecklist rebuilds the wrapper around the given element,
 * keeping one backup of the previous file.
 */
using CmvpResources.Models;
using CmvpResources.Services;
using System.Text.Json;
using System.Text.Encodings.Web;
using System.Text.Json.Nodes;

namespace CmvpResources.Providers {
    public class JsonChecklistProvider : IChecklistProvider {
        private CmvpDirectoryService    _cmvpDirectoryService;
        private string                  _name;
        private string                  _fullFilename;
        private string                  _version;

        public JsonChecklistProvider(CmvpDirectoryService cmvpDirectoryService) {
            _cmvpDirectoryService = cmvpDirectoryService;
        }

        /// <summary>
        /// _name is set before the file check, so a failed call still changes it while
        /// _fullFilename keeps the previous path. The Name property must equal checklistName
        /// exactly, case included, or an exception is thrown.
        /// </summary>
        public void SetChecklist(string checklistName) {
            _name = checklistName;
            string  fullFilename = Path.Combine(_cmvpDirectoryService.ChecklistDirectory, _name + ".ckt");
            if (!File.Exists(fullFilename)) {
                throw new FileNotFoundException(fullFilename);
            }
            _fullFilename = fullFilename;
            string              jsonString = File.ReadAllText(fullFilename);
            JsonElement         root = JsonDocument.Parse(jsonString).RootElement;
            JsonElement         checkRoot;
            string              contentName = "";

            if (root.TryGetProperty("Name", out checkRoot)) {
                contentName = checkRoot.GetString();
            } else {
                throw new Exception("No Name Property in Checklist File " + _name);
            }
            if (root.TryGetProperty("Version", out checkRoot)) {
                _version = checkRoot.GetString();
            } else {
                throw new Exception("No Version Property in Checklist File " + _name);
            }
            if (!contentName.Equals(_name)) {
                throw new Exception("Checklist Name Mismatch: " + _name);
            }
            if (!root.TryGetProperty("Checklist", out checkRoot)) {
                throw new Exception("No Checklist Property in Checklist File " + _name);
            }
            return;
        }

        /// <summary>
        /// Reads the file chosen in SetChecklist, so content written by SaveChecklist shows up on
        /// the next call.
        /// </summary>
        public JsonElement GetChecklist() {
            string          jsonString = File.ReadAllText(_fullFilename);
            JsonElement     root = JsonDocument.Parse(jsonString).RootElement;
            JsonElement     checklistRoot;

            if (root.TryGetProperty("Checklist", out checklistRoot)) {
                return checklistRoot;
            }
            throw new Exception("No Checklist Property in Checklist File " + _name);
        }

        public void SaveChecklist(JsonElement checklistElement) {
            // Name and Version come from the fields set in SetChecklist, not from the element
            // passed in.
            JsonObject      rootObject = new JsonObject { ["Name"] = _name, ["Version"] = _version };
            rootObject["Checklist"] = JsonObject.Create(checklistElement);
            var             options = new JsonSerializerOptions {
                Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping, 
                WriteIndented = true
            };
            string          jsonString = JsonSerializer.Serialize(rootObject, options);

            // Each save overwrites the single .bck copy, so only the state before the latest save
            // is kept.
            if (File.Exists(_fullFilename)) {
                string      backupFilename = _fullFilename + ".bck";
                File.Copy(_fullFilename, backupFilename, true);
            }
            File.WriteAllText(_fullFilename, jsonString);
        }

        public string GetVersion() {
            return _version;
        }
    }
}
