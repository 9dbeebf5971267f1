/*
 * Prepares the resource data and fans work out to the registered services. LoadResourceInfo makes
 * sure the resource folder exists; when it does not, it extracts ResourceFiles.zip from the
 * program folder. It then checks for ResourceDataGroup.json and asks the data provider to open the
 * group. Services added with AddService are kept in a list. LoadServicesData, UpdateServicesData
 * and GetVersionDates each walk that list in the order the services were added.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using CmvpResources.Providers;
using CmvpResources.Services;

namespace CmvpResources
{
    public class CmvpResourceManager
    {
        private readonly CmvpDirectoryService _directoryService;
        private readonly IResourceDataProvider _resourceDataProvider;
        /// <summary>
        /// Registration order sets the order of loading, updating and version output. Duplicates
        /// are not rejected, so a service added twice is loaded and updated twice.
        /// </summary>
        private List<ICmvpService> _services;

        private bool _resourceFilesExist;
        public bool ResourceFilesExist => _resourceFilesExist;

        public CmvpResourceManager(CmvpDirectoryService directoryService, IResourceDataProvider resourceDataProvider)
        {
            _services = new List<ICmvpService>();
            _directoryService = directoryService;
            _resourceDataProvider = resourceDataProvider;
        }
        
        public void LoadResourceInfo()
        {
            // If resource file directory does not exist, attempt to load from resource file zip
            if (!Directory.Exists(_directoryService.ResourceDirectory))
            {
                // The zip is looked for only in the program folder. If LoadZipFile returns false,
                // startup stops with an exception instead of going on with an empty folder.
                string resourceZipFileName = Path.Combine(_directoryService.ProgramDirectory, "ResourceFiles.zip");
                if(!LoadZipFile(resourceZipFileName)) 
                    throw new Exception("Unable to load resources");
            }
            
            // This check also runs after a successful extract, so the zip must hold
            // ResourceDataGroup.json at its root; a copy inside a subfolder of the archive would
            // not pass.
            if (!File.Exists(Path.Combine(_directoryService.ResourceDirectory, "ResourceDataGroup.json")))
                throw new Exception("Unable to find ResourceDataGroup.json");

            _resourceDataProvider.OpenGroup();
        }

        /// <summary>
        /// An empty name falls back to ResourceFiles.zip in the program directory. Returns false
        /// when the zip is missing or extraction throws, and true only after a full extract. A
        /// missing target folder is created.
        /// </summary>
        public bool LoadZipFile(string resourceZipFilename = "")
        {
            if (resourceZipFilename.Equals(""))
            {
                resourceZipFilename = Path.Combine(_directoryService.ProgramDirectory, "ResourceFiles.zip");
            }
            
            if (!File.Exists(resourceZipFilename))
            {
                return false;
            }
            
            // The archive is disposed, and its file handle closed, when this method returns.
            using ZipArchive archive = ZipFile.OpenRead(resourceZipFilename);
            var resourceDirectoryInfo = new DirectoryInfo(_directoryService.ResourceDirectory);
            
            if (!resourceDirectoryInfo.Exists)
            {
                resourceDirectoryInfo.Create();
            }
            
            try
            {
                // Overwrite is on, so files already in the folder are replaced. If any entry
                // throws (for example an entry whose path leads outside the folder), the method
                // returns false, and entries extracted before it stay on disk.
                archive.ExtractToDirectory(_directoryService.ResourceDirectory, true);
                return true;
            }
            catch
            {
                return false;
            }
        }

        public void CheckResourceVersions()
        {
            _resourceDataProvider.GetResourceDataVersionOnly("SchemaMis");
        }

        public void AddService(ICmvpService service)
        {
            _services.Add(service);
        }

        public void LoadServicesData()
        {
            foreach (ICmvpService service in _services)
            {
                service.LoadData();
            }
        }

        public void UpdateServicesData()
        {
            foreach (ICmvpService service in _services)
            {
                service.UpdateData();
            }
        }

        public List<string> GetVersionDates()
        {
            List<string> versionDates = new List<string>();
            foreach (ICmvpService service in _services)
            {
                // Services built on ResourceDataService<T> add nothing here because their
                // GetVersionDates returns an empty list. Services with several resources add one
                // "version - date" string per resource.
                versionDates.AddRange(service.GetVersionDates());
            }

            return versionDates;
        }
    }
}
