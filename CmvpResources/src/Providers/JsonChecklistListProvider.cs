/*
 * Finds checklists by scanning ChecklistDirectory for files with the .ckt extension and returns
 * their names without the extension.
 */
using CmvpResources.Services;
using System.IO;

namespace CmvpResources.Providers {
    public class JsonChecklistListProvider : IChecklistListProvider {

        private CmvpDirectoryService _cmvpDirectoryService;

        public JsonChecklistListProvider(CmvpDirectoryService cmvpDirectoryService) {
            _cmvpDirectoryService = cmvpDirectoryService;
        }

        public List<string> GetChecklistList() {
            List<string>    checklistList = new List<string>();
            // Only the top directory is scanned; a missing directory throws
            // DirectoryNotFoundException.
            string[]        fileNameArray = Directory.GetFiles(_cmvpDirectoryService.ChecklistDirectory, "*.ckt");

            foreach (String fileName in fileNameArray) {
                // For example, a path ending in Level1.ckt yields Level1.
                String  checklistName = Path.GetFileNameWithoutExtension(fileName);
                checklistList.Add(checklistName);
            }
            return checklistList;
        }
    }
}
