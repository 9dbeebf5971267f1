/*
 * Resolves named resources to local files and reads their JSON. OpenGroup loads
 * ResourceDataGroup.json into a list of items, each with an ordered list of sources; until it
 * succeeds, most public methods return null or default. GetActiveSource walks an item's sources
 * and takes the first that yields a file: a fixed file, the highest-sorting file matching a
 * wildcard, or a cache file that is fresh or refreshed from an endpoint. The reading methods call
 * it on every use, so any call may make a network request before reading the chosen file.
 */
using CmvpResources.Models;
using CmvpResources.Services;

using System.Text.Json;
using System.Text.Json.Nodes;
using System.Text.Json.Serialization;
using System.Security.Cryptography.X509Certificates;

namespace CmvpResources.Providers {
    public class ResourceDataProvider : IResourceDataProvider {
        /// <summary>
        /// Filled by OpenGroup and searched by GetItem; replaced as a whole on each successful
        /// OpenGroup.
        /// </summary>
        private List<ResourceDataItem>  _groupList;
        private readonly                CmvpDirectoryService _directoryService;
        /// <summary>
        /// Every public method except OpenGroup, SetIgnoreEndpoints and UpdateResourceData checks
        /// this and returns null or default while it is false.
        /// </summary>
        private bool                    _groupLoaded;
        /// <summary>
        /// When true, GetActiveSource skips Endpoint sources with an error entry and moves to the
        /// next source, so even an existing cache file of that source is not used.
        /// </summary>
        private bool                    _ignoreEndpoints;

        public ResourceDataProvider(CmvpDirectoryService directoryService) {
            _directoryService = directoryService;
            _ignoreEndpoints = false;
            _groupLoaded = false;
        }
        public void SetIgnoreEndpoints(bool newVal) {
            _ignoreEndpoints = newVal;
        }
        /// <summary>
        /// Any read or parse failure is replaced by a generic exception, and _groupList and
        /// _groupLoaded then keep their earlier values.
        /// </summary>
        public void OpenGroup() {
            string      groupFilename = Path.Combine(_directoryService.ResourceDirectory, "ResourceDataGroup.json");

            if (!File.Exists(groupFilename)) {
                throw new FileNotFoundException(groupFilename);
            }
            try {
                string  jsonString = File.ReadAllText(groupFilename);
                _groupList = JsonSerializer.Deserialize<List<ResourceDataItem>>(jsonString);
                _groupLoaded = true;
                return;
            } catch {
                throw new Exception("Unable to load ResourceDataGroup");
            }
        }

        /// <summary>
        /// Sources are tried in list order and the first one that yields a file is returned; an
        /// unknown resourceDataName throws from GetItem.
        /// </summary>
        public ActiveResource GetActiveSource(string resourceDataName) {
            if (!_groupLoaded) {
                return null;
            }
            ResourceDataItem    item = GetItem(resourceDataName);
            ActiveResource      activeResource = null;
            List<string>        errorList = new List<string>();

            // Each source that is tried and fails adds an error. The errors are thrown together only
            // when no source could be taken.
            foreach (ResourceSource resourceSource in item.ResourceSourceList) {
                if (resourceSource.SourceType.Equals("File")) {
                    // SourcePath is relative to ResourceDirectory; the existence check lets a
                    // missing file fall through to the next source.
                    string      fullFilename = Path.Combine(_directoryService.ResourceDirectory, resourceSource.SourcePath);
                    if (!File.Exists(fullFilename)) {
                        errorList.Add("No resource data file: " + resourceSource.SourcePath);
                        continue;
                    }
                    activeResource = new ActiveResource(resourceDataName, resourceSource, fullFilename);
                    break;
                }
                if (resourceSource.SourceType.Equals("FileWithVersion")) {
                    // Here SourcePath is a wildcard such as Data-*.json, matched in
                    // ResourceDirectory; an empty result means no file matched.
                    string      latestVersion = GetLatestVersion(_directoryService.ResourceDirectory, resourceSource.SourcePath);
                    if (latestVersion.Equals("")) {
                        errorList.Add("No resource data file: " + resourceSource.SourcePath);
                        continue;
                    }
                    activeResource = new ActiveResource(resourceDataName, resourceSource, latestVersion);
                    break;
                }
                if (resourceSource.SourceType.Equals("Endpoint")) {
                    if (_ignoreEndpoints) {
                        errorList.Add("Endpoints ignored: " + item.ResourceName);
                        continue;
                    }
                    // The cache file is named after the item, not the source, so all Endpoint
                    // sources of one item share it; item Algorithms uses Algorithms-cache.json.
                    string      cacheFilename = Path.Combine(_directoryService.ResourceDirectory, item.ResourceName + "-cache.json");
                    if (File.Exists(cacheFilename)) {
                        // The cache is used without a request while its age in days is at most
                        // CacheDays: with CacheDays 7, a file written 3.5 days ago is used and one
                        // written 8 days ago is refreshed.
                        TimeSpan    timeDifference = DateTime.Now - File.GetLastWriteTime(cacheFilename);
                        if (timeDifference.TotalDays <= resourceSource.CacheDays) {
                            activeResource = new ActiveResource(resourceDataName, resourceSource, cacheFilename);
                            break;
                        }
                    }
                    try {
                        string      jsonString = GetJsonStringFromEndpoint(resourceSource.SourcePath);
                        // A successful response overwrites the cache file, which is then chosen
                        // below.
                        SaveCacheFile(cacheFilename, jsonString);
                    } catch {
                        // A failed request leaves either an older cache file, which is then used,
                        // or none, and then the next source is tried.
                    }
                    if (!File.Exists(cacheFilename)) {
                        errorList.Add("No local cache file and no response from endpoint: " + item.ResourceName);
                        continue;
                    }
                    activeResource = new ActiveResource(resourceDataName, resourceSource, cacheFilename);
                    break;
                }
                // Reached only when SourceType matched none of the three names, since each branch
                // above ends in break or continue; the comparisons are case-sensitive.
                errorList.Add("Invalid resource data type: " + resourceSource.SourceType);
            }
            // An empty source list also ends here, with no messages to join.
            if (activeResource == null) {
                throw new Exception(string.Join(", ", errorList));
            }
            return activeResource;
        }

        /// <summary>
        /// Returns the chosen file's full text, including parts outside SourceRootProperty.
        /// </summary>
        public string GetResourceDataAllString(string resourceDataName) {
            if (!_groupLoaded) {
                return null;
            }
            ActiveResource      activeResource = GetActiveSource(resourceDataName);

            return File.ReadAllText(activeResource.SourceFullFilename);
        }
        /// <summary>
        /// Returns the greatest full path among matches by culture-sensitive string comparison, or
        /// an empty string when nothing matches; Data-1.json and Data-2.json give the path ending
        /// in Data-2.json.
        /// </summary>
        public string GetLatestVersion(string dirName, string filenameWildcard) {
            if (!_groupLoaded) {
                return null;
            }
            string      latestVersion = "";
            string[]    fileArray = Directory.GetFiles(dirName, filenameWildcard);

            foreach (string filename in fileArray) {
                if (filename.CompareTo(latestVersion) > 0) {
                    latestVersion = filename;
                }
            }
            return latestVersion;
        }
        /// <summary>
        /// Returns the top-level value under SourceRootProperty; for a file
        /// {"version":"1","items":[...]} with root property items, that is the array.
        /// </summary>
        public JsonElement GetResourceDataMainList(string resourceDataName) {
            if (!_groupLoaded) {
                return default;
            }
            ActiveResource      activeResource = GetActiveSource(resourceDataName);
            string              jsonString = File.ReadAllText(activeResource.SourceFullFilename);
            JsonDocument        jsonDocument = null;

            try {
                jsonDocument = JsonDocument.Parse(jsonString);
            } catch {
                throw new Exception("Can't parse data into Json Document " );
            }

            JsonElement         root = jsonDocument.RootElement;
            JsonElement         element;
            if (!root.TryGetProperty(activeResource.SourceRootProperty, out element)) {
                throw new Exception("No " + activeResource.SourceRootProperty + " property in resource data file: " + activeResource.SourcePath);
            }
            return element;
        }

        /// <summary>
        /// Reads the same root property as GetResourceDataMainList but deserializes it as a list of
        /// SupplementalItem for any resource name; the items are plain objects, so they stay usable
        /// after the document is disposed at method end.
        /// </summary>
        public IEnumerable<Object> GetResourceDataMainObjectList(string resourceDataName) {
            if (!_groupLoaded) {
                return null;
            }
            ActiveResource      activeResource = GetActiveSource(resourceDataName);
            string              jsonString = File.ReadAllText(activeResource.SourceFullFilename);
            JsonDocument        jsonDocument = null;

            try {
                jsonDocument = JsonDocument.Parse(jsonString);
            } catch {
                throw new Exception("Can't parse data into Json Document ");
            }
            using JsonDocument  parsedDocument = jsonDocument;

            JsonElement         root = jsonDocument.RootElement;
            JsonElement         element;
            if (!root.TryGetProperty(activeResource.SourceRootProperty, out element)) {
                throw new Exception("No " + activeResource.SourceRootProperty + " property in resource data file: " + activeResource.SourcePath);
            }
            List<SupplementalItem>  itemList = JsonSerializer.Deserialize<List<SupplementalItem>>(element);

            return itemList.ToList();
        }

        /// <summary>
        /// Every array element must have selColumn or the whole call throws; values come from
        /// JsonElement.ToString, so {"id":7} gives 7 and a string value gives its text without
        /// quotes.
        /// </summary>
        public List<string> GetResourceDataMainListColumn(string resourceDataName, string selColumn) {
            if (!_groupLoaded) {
                return null;
            }
            List<string>    columnStringList = new List<string>();
            JsonElement     jsonList = GetResourceDataMainList(resourceDataName);
            foreach (JsonElement je in jsonList.EnumerateArray()) {
                JsonElement columnElement;
                if (!je.TryGetProperty(selColumn, out columnElement)) {
                    throw new Exception("No " + selColumn + " property in resource data file: " + resourceDataName);
                }
                columnStringList.Add(columnElement.ToString());
            }
            return columnStringList;
        }
        /// <summary>
        /// Overwrites the whole file; its directory must already exist.
        /// </summary>
        private void SaveCacheFile(string fullFilename, string jsonToSave) {
            File.WriteAllText(fullFilename, jsonToSave);
            return;
        }
        /// <summary>
        /// Uses the chosen file's last write time, which for an endpoint cache is the last
        /// successful fetch, formatted as a short date in the current culture.
        /// </summary>
        public string GetResourceDataDate(string resourceDataName) {
            if (!_groupLoaded) {
                return null;
            }
            ActiveResource      activeResource = GetActiveSource(resourceDataName);
            DateTime            fileModified = File.GetLastWriteTime(activeResource.SourceFullFilename);

            return fileModified.ToString("d");
        }

        /// <summary>
        /// For example, resource Algorithms at version 2.1 gives "Algorithms: 2.1".
        /// </summary>
        public string GetResourceDataVersion(string resourceDataName) {
            if (!_groupLoaded) {
                return null;
            }
            return resourceDataName + ": " + GetResourceDataVersionOnly(resourceDataName);
        }

        /// <summary>
        /// The version comes from a top-level version property for File sources, from the filename
        /// for FileWithVersion, and is the fixed text Endpoint for cache files.
        /// </summary>
        public string GetResourceDataVersionOnly(string resourceDataName) {
            if (!_groupLoaded) {
                return null;
            }
            ActiveResource  activeResource = GetActiveSource(resourceDataName);
            string          version;
            if (activeResource.SourceType.Equals("File")) {
                string          jsonString = File.ReadAllText(activeResource.SourceFullFilename);
                using JsonDocument  jsonDocument = JsonDocument.Parse(jsonString);
                JsonElement     root = jsonDocument.RootElement;
                JsonElement     element;
                if (!root.TryGetProperty("version", out element)) {
                    throw new Exception("No version property in resource data file: " + activeResource.SourcePath);
                }
                version = element.ToString();
            } else if (activeResource.SourceType.Equals("FileWithVersion")) {
                string  justFilename = Path.GetFileName(activeResource.SourceFullFilename);
                // Takes the text between the last hyphen and the last dot: Data-2.1.json gives
                // start 5 and end 8, so 2.1. Without a hyphen, start is 0 and the whole name
                // before the extension is returned.
                int     start = justFilename.LastIndexOf('-') + 1;
                int     end = justFilename.LastIndexOf(".");
                version = justFilename.Substring(start, end - start);
            } else if (activeResource.SourceType.Equals("Endpoint")) {
                version = "Endpoint";
            } else {
                throw new Exception("Invalid static data type: " + activeResource.SourceType);
            }
            return version;
        }

        /// <summary>
        /// Reloads the group, then, for an Endpoint source, fetches and overwrites its cache even
        /// if GetActiveSource just refreshed it. Here a failed request throws to the caller; File
        /// and FileWithVersion sources are left untouched.
        /// </summary>
        public void UpdateResourceData(string resourceDataName) {
            this.OpenGroup();       // in case endpoints changed

            ActiveResource  activeResource = GetActiveSource(resourceDataName);
            if (activeResource.SourceType.Equals("Endpoint")) {
                string      jsonString = GetJsonStringFromEndpoint(activeResource.SourcePath);
                SaveCacheFile(activeResource.SourceFullFilename, jsonString);
            }
        }

        /// <summary>
        /// Returns the first item whose name matches exactly, case included; later duplicates are
        /// never reached.
        /// </summary>
        private ResourceDataItem GetItem(string resourceDataName) {
            ResourceDataItem? item = _groupList.Find(x => x.ResourceName.Equals(resourceDataName));
            if (item == null) {
                throw new Exception("Resource data list not found: " + resourceDataName);
            }
            return item;
        }

        /// <summary>
        /// Sends a blocking GET with a client certificate loaded from a .pfx file in
        /// LocalDataDirectory. Any status other than 200, including other 2xx codes, throws, and
        /// request faults surface through .Result as AggregateException.
        /// </summary>
        private string GetJsonStringFromEndpoint(string endpointURL) {
            string          pfxFullFilename = Path.Combine(_directoryService.LocalDataDirectory, "NIST_Client_Certificate.pfx");
            HttpClientHandler       clientHandler = new HttpClientHandler();
            clientHandler.ClientCertificates.Add(new X509Certificate2(pfxFullFilename, "<PFX_PASSWORD>"));
            HttpClient              client = new HttpClient(clientHandler);
            using (var httpResponseMessage = client.GetAsync(endpointURL).Result) {
                if (httpResponseMessage.StatusCode != System.Net.HttpStatusCode.OK) {
                    // error accessing results URL
                    throw new Exception("Error accessing endpoint " + endpointURL);
                }
                return httpResponseMessage.Content.ReadAsStringAsync().Result;
            }
        }
    }
}
