/*
 * Records which source was picked for a named resource: the source's type, root property and path,
 * plus the file actually read, all written under camelCase JSON names.
 */
using System.Text.Json.Serialization;

namespace CmvpResources.Models {
    public class ActiveResource {
        [JsonPropertyName("resourceName")]
        public string ResourceName { get; set; }
        [JsonPropertyName("sourceType")]
        public string SourceType { get; set; }
        [JsonPropertyName("sourceRootProperty")]
        public string SourceRootProperty { get; set; }
        [JsonPropertyName("sourcePath")]
        public string SourcePath { get; set; }
        [JsonPropertyName("sourceFullFilename")]
        public string SourceFullFilename { get; set; }

        /// <summary>
        /// ResourceDataProvider builds one after choosing a source; filename is the resolved full
        /// path, such as a versioned match or a cache file, and can differ from SourcePath.
        /// </summary>
        public ActiveResource(string resourceName, ResourceSource resourceSource, string filename) {
            this.ResourceName = resourceName;
            this.SourceType = resourceSource.SourceType;
            this.SourceRootProperty = resourceSource.SourceRootProperty;
            this.SourcePath = resourceSource.SourcePath;
            this.SourceFullFilename = filename;
        }
    }
}
