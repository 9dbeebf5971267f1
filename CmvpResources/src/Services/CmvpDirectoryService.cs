/*
 * Holds the folder paths used by the resource code. The constructor picks a per-user folder under
 * local application data and creates it, plus its ResourceFiles and LogFiles subfolders, when they
 * are missing. It also points the checklist folder at the resource folder and takes the program
 * folder from the app domain's base directory. The module document and review folders start empty,
 * and their two setters keep each other in step.
 */
using System;
using System.IO;
using CmvpResources.Providers;

namespace CmvpResources.Services
{
    public class CmvpDirectoryService
    {
        private string _modDocsDirectory;
        private string _modReviewDirectory;
        private string _localDataDirectory;
        private string _logFileDirectory;
        /// <summary>
        /// Redirecting this folder with ChangeResourceDirectory does not create it; LoadZipFile in
        /// CmvpResourceManager creates a missing folder before extracting.
        /// </summary>
        private string _resourceDirectory;
        private string _checklistDirectory;
        private string _programDirectory;

        public string ModDocsDirectory => _modDocsDirectory;
        public string ModReviewDirectory => _modReviewDirectory;
        public string ResourceDirectory => _resourceDirectory;
        public string ChecklistDirectory => _checklistDirectory;
        public string ProgramDirectory => _programDirectory;
        public string LocalDataDirectory => _localDataDirectory;

        public CmvpDirectoryService()
        {
            _localDataDirectory = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "CMVPApps");
            
            // Create local app data directory if it does not exist
            if (!Directory.Exists(_localDataDirectory))
            {
                Directory.CreateDirectory(_localDataDirectory);
            }
            
            _resourceDirectory = Path.Combine(_localDataDirectory, "ResourceFiles");

            // Create resource directory if it does not exist
            if (!Directory.Exists(_resourceDirectory))
            {
                Directory.CreateDirectory(_resourceDirectory);
            }
            
            _logFileDirectory = Path.Combine(_localDataDirectory, "LogFiles");
            
            // Create log file directory if it does not exist
            if (!Directory.Exists(_logFileDirectory))
            {
                Directory.CreateDirectory(_logFileDirectory);
            }
            
            // The checklist folder copies the resource path at construction time; a later
            // ChangeResourceDirectory does not move it.
            _checklistDirectory = _resourceDirectory;
            _modDocsDirectory = "";
            _modReviewDirectory = "";
            _programDirectory = AppDomain.CurrentDomain.BaseDirectory;
        }

        public void SetModDocsDirectory(string modDocsDirectory)
        {
            _modDocsDirectory = modDocsDirectory;
            // The review folder is always the ReviewFiles child of the docs folder, so /data/mod
            // gives /data/mod/ReviewFiles.
            _modReviewDirectory = Path.Combine(_modDocsDirectory, "ReviewFiles");
        }

        public void SetModReviewDirectory(string modReviewDirectory)
        {
            _modReviewDirectory = modReviewDirectory;
            // This is the inverse of SetModDocsDirectory: the docs folder becomes the review
            // folder's parent. A root path has no parent, so GetParent returns null and ToString
            // throws.
            _modDocsDirectory = Directory.GetParent(_modReviewDirectory).ToString();
        }

        public void ChangeResourceDirectory(string newResourceDirectory)
        {
            if (string.IsNullOrEmpty(newResourceDirectory))
            {
                // A null or empty argument resets the folder to ResourceFiles under the process's
                // current working directory, not under the local data folder the constructor
                // chose.
                _resourceDirectory = Path.Combine(Environment.CurrentDirectory, "ResourceFiles");
            }
            else
            {
                _resourceDirectory = newResourceDirectory;
            }
        }

        public void ChangeChecklistDirectory(string newChecklistDirectory)
        {
            if (string.IsNullOrEmpty(newChecklistDirectory))
            {
                // Same fallback rule as ChangeResourceDirectory, applied only to the checklist
                // folder.
                _checklistDirectory = Path.Combine(Environment.CurrentDirectory, "ResourceFiles");
            }
            else
            {
                _checklistDirectory = newChecklistDirectory;
            }
        }
    }
}
