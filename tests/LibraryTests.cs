/*
 * Exercises the resource library against real files in temporary folders. Resource data is fetched
 * from a local ResourceEndpointServer, cached, refreshed on demand, and falls back to a File
 * source or the cache when the endpoint is ignored or stopped. Checklists are listed, opened,
 * validated and saved with a backup of the previous file. Reviews are saved under the module
 * documents folder, and that folder can be derived from either end.
 */
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text.Json;
using CmvpResources;
using CmvpResources.Providers;
using CmvpResources.Services;
using ResourceEndpoint;

namespace Tests;

public class LibraryTests
{
    /// <summary>
    /// The publication name changes per source, so each assertion can tell which source or which
    /// fetch was read.
    /// </summary>
    static string Publications(string name) => "{\"publications\": [{\"publicationId\": 1, \"name\": \"" + name + "\"}]}";

    static int FreePort()
    {
        // Port 0 lets the OS choose a free loopback port. It is released at once so the stub
        // server can bind it.
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        int port = ((IPEndPoint)listener.LocalEndpoint).Port;
        listener.Stop();
        return port;
    }

    /// <summary>
    /// The client certificate GetJsonStringFromEndpoint loads: a self-signed one of the test's own,
    /// with the password the code passes.
    /// </summary>
    static void MakeClientCertificate(CmvpDirectoryService directoryService)
    {
        // GetJsonStringFromEndpoint loads this file from LocalDataDirectory. An existing file is
        // kept, so repeated runs reuse it.
        string pfx = Path.Combine(directoryService.LocalDataDirectory, "NIST_Client_Certificate.pfx");
        if (File.Exists(pfx))
            return;
        using var key = RSA.Create(2048);
        var request = new CertificateRequest("CN=ModVerify Test Client", key, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1);
        // The certificate is valid from a day before now to a day after, so it is current whenever
        // the test runs.
        using var cert = request.CreateSelfSigned(DateTimeOffset.Now.AddDays(-1), DateTimeOffset.Now.AddDays(1));
        File.WriteAllBytes(pfx, cert.Export(X509ContentType.Pfx, "<PFX_PASSWORD>"));
    }

    [Fact]
    public void EndpointSourceIsFetchedCachedAndUpdated()
    {
        // "served" holds what the stub returns. "resources" is the resource directory holding the
        // group file, the local file and the caches written during the test.
        string served = Directory.CreateTempSubdirectory("modverify").FullName;
        string resources = Directory.CreateTempSubdirectory("modverify").FullName;
        int port = FreePort();
        // The %NAME% placeholder is replaced per resource, so each resource asks the stub for its
        // own file. cacheDays of 7 keeps a fresh cache in use.
        string endpoint = "{\"sourceType\": \"Endpoint\", \"sourceRootProperty\": \"publications\", \"sourcePath\": \"http://127.0.0.1:" + port + "/%NAME%.json\", \"cacheDays\": 7}";
        string file = "{\"sourceType\": \"File\", \"sourceRootProperty\": \"publications\", \"sourcePath\": \"Local.json\"}";
        // Publications has only the endpoint source. Fallback lists the endpoint first and
        // Local.json second, so the File source is reached only when the endpoint gives nothing.
        File.WriteAllText(Path.Combine(resources, "ResourceDataGroup.json"),
            "[{\"resourceName\": \"Publications\", \"resourceSourceList\": [" + endpoint.Replace("%NAME%", "Publications") + "]}," +
            " {\"resourceName\": \"Fallback\", \"resourceSourceList\": [" + endpoint.Replace("%NAME%", "Fallback") + ", " + file + "]}]");
        File.WriteAllText(Path.Combine(resources, "Local.json"), Publications("local"));
        File.WriteAllText(Path.Combine(served, "Publications.json"), Publications("first"));
        File.WriteAllText(Path.Combine(served, "Fallback.json"), Publications("served"));

        var directoryService = new CmvpDirectoryService();
        directoryService.ChangeResourceDirectory(resources);
        MakeClientCertificate(directoryService);
        var provider = new ResourceDataProvider(directoryService);
        // Only PublicationsService is registered, so loading the services never fetches Fallback.
        var manager = new CmvpResourceManager(directoryService, provider);
        var publications = new PublicationsService(provider);
        manager.AddService(publications);
        // LoadResourceInfo reads ResourceDataGroup.json. It must run before any data is loaded or
        // sources resolved.
        manager.LoadResourceInfo();

        using (new ResourceEndpointServer(served, port))
        {
            // The first load has no cache, so it fetches from the stub and writes the response
            // unchanged to Publications-cache.json.
            manager.LoadServicesData();
            Assert.Equal("first", publications.GetPubNameFromPubId(1));
            Assert.Equal(Publications("first"), File.ReadAllText(Path.Combine(resources, "Publications-cache.json")));
            Assert.Equal("Endpoint", provider.GetResourceDataVersionOnly("Publications"));

            File.WriteAllText(Path.Combine(served, "Publications.json"), Publications("second"));
            // The served file now says "second", but a plain load still returns "first" because
            // the cache is younger than cacheDays. UpdateServicesData refetches regardless.
            manager.LoadServicesData();
            Assert.Equal("first", publications.GetPubNameFromPubId(1));       // within CacheDays
            manager.UpdateServicesData();
            Assert.Equal("second", publications.GetPubNameFromPubId(1));

            // With endpoints ignored, Fallback resolves to its File source. Publications has no
            // other source, so it throws with the resource name in the message.
            provider.SetIgnoreEndpoints(true);
            Assert.Equal("Local.json", provider.GetActiveSource("Fallback").SourcePath);
            Assert.Equal("Endpoints ignored: Publications", Assert.Throws<Exception>(() => provider.GetActiveSource("Publications")).Message);
            provider.SetIgnoreEndpoints(false);
        }

        // Stopped, with no cache: the File source after the endpoint is taken.
        Assert.Equal("Local.json", provider.GetActiveSource("Fallback").SourcePath);
        // Fallback was never fetched, and the failed attempt after the stub stopped wrote no cache
        // either.
        Assert.False(File.Exists(Path.Combine(resources, "Fallback-cache.json")));
        // Stopped, with a cache: the cache is used.
        Assert.EndsWith("Publications-cache.json", provider.GetActiveSource("Publications").SourceFullFilename);
        // With the cache deleted and nothing answering, Publications has no source left and
        // throws.
        File.Delete(Path.Combine(resources, "Publications-cache.json"));
        Assert.Equal("No local cache file and no response from endpoint: Publications",
            Assert.Throws<Exception>(() => provider.GetActiveSource("Publications")).Message);
    }

    /// <summary>
    /// Checklists are stored as "&lt;name&gt;.ckt" in the checklist directory.
    /// </summary>
    static void WriteChecklist(string dir, string file, string content) => File.WriteAllText(Path.Combine(dir, file + ".ckt"), content);

    [Fact]
    public void ChecklistsAreListedOpenedAndSaved()
    {
        var directoryService = new CmvpDirectoryService();
        string dir = Directory.CreateTempSubdirectory("modverify").FullName;
        directoryService.ChangeChecklistDirectory(dir);
        string original = "{\"Name\": \"Review\", \"Version\": \"3.1\", \"Checklist\": {\"items\": [{\"id\": 1, \"done\": false}]}}";
        WriteChecklist(dir, "Review", original);
        WriteChecklist(dir, "Other", "{}");
        // A file without the .ckt extension is written alongside, and it must not appear in the
        // list.
        File.WriteAllText(Path.Combine(dir, "notes.txt"), "");

        var listService = new ChecklistListService(new JsonChecklistListProvider(directoryService));
        listService.LoadData();
        // The list is sorted before comparison because its order depends on the directory listing.
        Assert.Equal(new[] { "Other", "Review" }, listService.ChecklistList.OrderBy(x => x));

        var provider = new JsonChecklistProvider(directoryService);
        // SetChecklist loads and validates the file, and it must come before GetVersion or
        // GetChecklist.
        provider.SetChecklist("Review");
        Assert.Equal("3.1", provider.GetVersion());
        Assert.False(provider.GetChecklist().GetProperty("items")[0].GetProperty("done").GetBoolean());

        // Only the Checklist object is passed in. The file's Name and Version survive the save,
        // and the file as it was before is copied to Review.ckt.bck.
        provider.SaveChecklist(JsonDocument.Parse("{\"items\": [{\"id\": 1, \"done\": true}]}").RootElement);
        Assert.Equal(original, File.ReadAllText(Path.Combine(dir, "Review.ckt.bck")));
        provider.SetChecklist("Review");
        Assert.Equal("3.1", provider.GetVersion());
        Assert.True(provider.GetChecklist().GetProperty("items")[0].GetProperty("done").GetBoolean());
    }

    [Fact]
    public void SetChecklistRejectsABadFile()
    {
        var directoryService = new CmvpDirectoryService();
        string dir = Directory.CreateTempSubdirectory("modverify").FullName;
        directoryService.ChangeChecklistDirectory(dir);
        WriteChecklist(dir, "Renamed", "{\"Name\": \"Original\", \"Version\": \"1\", \"Checklist\": {}}");
        WriteChecklist(dir, "NoVersion", "{\"Name\": \"NoVersion\", \"Checklist\": {}}");
        WriteChecklist(dir, "NoChecklist", "{\"Name\": \"NoChecklist\", \"Version\": \"1\"}");
        var provider = new JsonChecklistProvider(directoryService);

        // A missing file surfaces as FileNotFoundException. The content checks throw a plain
        // Exception naming the file.
        Assert.Throws<FileNotFoundException>(() => provider.SetChecklist("Missing"));
        // The Name inside the file must match the file name: "Renamed.ckt" says "Original", so it
        // is rejected.
        Assert.Equal("Checklist Name Mismatch: Renamed", Assert.Throws<Exception>(() => provider.SetChecklist("Renamed")).Message);
        Assert.Equal("No Version Property in Checklist File NoVersion", Assert.Throws<Exception>(() => provider.SetChecklist("NoVersion")).Message);
        Assert.Equal("No Checklist Property in Checklist File NoChecklist", Assert.Throws<Exception>(() => provider.SetChecklist("NoChecklist")).Message);
    }

    [Fact]
    public void ReviewsAreSavedBesideTheModuleWithABackupWhenAsked()
    {
        var directoryService = new CmvpDirectoryService();
        string modDocs = Directory.CreateTempSubdirectory("modverify").FullName;
        directoryService.SetModDocsDirectory(modDocs);
        string reviewDir = Path.Combine(modDocs, "ReviewFiles");
        // ModReviewDirectory is derived as the ReviewFiles folder under the module documents
        // folder.
        Assert.Equal(reviewDir, directoryService.ModReviewDirectory);

        var provider = new JsonReviewProvider(directoryService);
        provider.SetName("M1");
        Assert.False(provider.ReviewExists());
        // The backup flag is set, but no review exists yet, so no .bck file is written.
        provider.SaveReview(JsonDocument.Parse("{\"round\": 1}").RootElement, true);
        Assert.True(provider.ReviewExists());
        Assert.False(File.Exists(Path.Combine(reviewDir, "M1.rvw.bck")));     // nothing was there to back up

        // The second save overwrites the review without a backup because the flag is false.
        provider.SaveReview(JsonDocument.Parse("{\"round\": 2}").RootElement, false);
        Assert.False(File.Exists(Path.Combine(reviewDir, "M1.rvw.bck")));
        // The backup holds the review as it was before this save, round 2, not the one just
        // written.
        provider.SaveReview(JsonDocument.Parse("{\"round\": 3}").RootElement, true);
        Assert.Equal(2, JsonDocument.Parse(File.ReadAllText(Path.Combine(reviewDir, "M1.rvw.bck"))).RootElement.GetProperty("round").GetInt32());

        // The other way round: the review folder names the module folder.
        var other = new CmvpDirectoryService();
        // Setting the review folder makes its parent the module documents folder.
        other.SetModReviewDirectory(reviewDir);
        Assert.Equal(modDocs, other.ModDocsDirectory);
        var reader = new JsonReviewProvider(other);
        reader.SetName("M1");
        Assert.Equal(3, reader.GetReview().GetProperty("round").GetInt32());
    }
}
