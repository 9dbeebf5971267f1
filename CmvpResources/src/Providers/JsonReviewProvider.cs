/*
 * Stores one review as an indented JSON file named after the review with the .rvw extension in
 * ModReviewDirectory. SetName must be called before the other methods, since it sets the path they
 * read and write. SaveReview creates the directory when needed and can keep one .bck copy of the
 * previous file.
 */
using CmvpResources.Services;

using System.Text.Encodings.Web;
using System.Text.Json;

namespace CmvpResources.Providers {
    public class JsonReviewProvider : IReviewProvider {

        private CmvpDirectoryService _cmvpDirectoryService;
        private string _reviewName;
        private string _reviewFilename;

        public JsonReviewProvider(CmvpDirectoryService cmvpDirectoryService) {
            _cmvpDirectoryService = cmvpDirectoryService;
            _reviewName = "";
            _reviewFilename = "";
        }

        public bool ReviewExists() {
            return File.Exists(_reviewFilename);
        }

        /// <summary>
        /// Returns the parsed document's root as a whole; a missing file throws
        /// FileNotFoundException.
        /// </summary>
        public JsonElement GetReview() {
            string          jsonString = File.ReadAllText(_reviewFilename);
            JsonElement     root = JsonDocument.Parse(jsonString).RootElement;

            return root;
        }

        public void SaveReview(JsonElement reviewJsonElement, bool createBackup) {
            var             options = new JsonSerializerOptions {
                Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping,
                WriteIndented = true
            };
            string          jsonString = JsonSerializer.Serialize(reviewJsonElement, options);

            // Creating the directory first lets the first save into a new setup succeed.
            if (!Directory.Exists(_cmvpDirectoryService.ModReviewDirectory)) {
                Directory.CreateDirectory(_cmvpDirectoryService.ModReviewDirectory);
            }

            // With createBackup false the old file is simply overwritten; otherwise its copy
            // replaces any earlier .bck file.
            if (File.Exists(_reviewFilename) & createBackup) {
                string  backupFilename = _reviewFilename + ".bck";
                File.Copy(_reviewFilename, backupFilename, true);
            }
            File.WriteAllText(_reviewFilename, jsonString);
            return;
        }

        public void SetName(string name) {
            _reviewName = name;
            // For example, name "M1" gives "<ModReviewDirectory>/M1.rvw".
            _reviewFilename = Path.Combine(_cmvpDirectoryService.ModReviewDirectory, _reviewName + ".rvw");
            return;
        }
    }
}
