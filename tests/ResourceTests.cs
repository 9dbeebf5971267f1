/*
 * Tests the resource side of the program. It covers the shipped ResourceFiles data loaded through
 * a Window, unpacking that data from a zip, the version and date report, and the lookup services
 * built on ResourceDataProvider. Tests that need a resource group of their own use Group to write
 * ResourceDataGroup.json into a temporary folder, point a new provider at it and open the group
 * before any service loads data. The error cases compare the exact exception messages.
 */
using System.IO.Compression;
using CmvpResources.Providers;
using CmvpResources.Services;

namespace Tests;

public class ResourceTests
{
    [Fact]
    public void StartLoadsTheShippedResourceData()
    {
        var window = new Window();
        Assert.Equal(3, window.AlgorithmsService.GetAlgoIdFromName("AES-GCM"));
        Assert.Equal("BC-Auth", window.AlgorithmsService.GetSF("AES-GCM").SfAbbrev);
        // The security function id reached from AES-GCM must equal the id looked up by its
        // abbreviation, so both lookups resolve to the same entry.
        Assert.Equal(window.AlgorithmsService.GetSF("AES-GCM").SfId, window.AlgorithmsService.GetSfIdFromName("BC-Auth"));
        // Algorithm id 3 is AES-GCM, as the first assertion shows, and its publication id leads to
        // SP 800-38D.
        Assert.Equal("SP 800-38D", window.PublicationsService.GetPubNameFromPubId(window.AlgorithmsService.GetPubIdFromAlgoId(3)));
        Assert.Equal("2-Cryptographic Module Specification", window.IsoSectionService.GetSectionNumNameFromSectionId(2));
        Assert.Equal(12, window.IsoSectionService.MainList.Count);
        Assert.Contains("SubChip", window.SupplementalItemService.GetSuppList());
        Assert.Equal("2.8.4", window.ResourceProvider.GetResourceDataVersionOnly("SchemaMis"));
        Assert.Contains(window.SpContentService.GetSpContentList(), x => x.ContentType == "Table");

        // Without a resource folder the start extracts ResourceFiles.zip from the program's folder.
        var fresh = new Window(shipped: false, start: false);
        // The Window created this folder empty; deleting it makes the start take the path with no
        // resource folder.
        Directory.Delete(fresh.DirectoryService.ResourceDirectory);
        string zip = Path.Combine(fresh.DirectoryService.ProgramDirectory, "ResourceFiles.zip");
        // Clears any zip left in the program folder by an earlier run; File.Delete does nothing
        // when the file is missing.
        File.Delete(zip);
        ZipFile.CreateFromDirectory(Window.ShippedResources, zip);
        // LoadResourceInfo is expected to unpack the zip before reading the group, after which
        // LoadServicesData fills the twelve sections as in a normal start.
        fresh.ResourceManager.LoadResourceInfo();
        fresh.ResourceManager.LoadServicesData();
        Assert.Equal(12, fresh.IsoSectionService.MainList.Count);
    }

    [Fact]
    public void UpdateResourceDataLoadsAZipIntoAnEmptyFolder()
    {
        var window = new Window(shipped: false, start: false);
        // An empty folder has no group file, so LoadResourceInfo throws with this message.
        Assert.Equal("Unable to find ResourceDataGroup.json", Assert.Throws<Exception>(() => window.ResourceManager.LoadResourceInfo()).Message);

        string zip = Path.Combine(window.Dir, "ResourceFiles.zip");
        ZipFile.CreateFromDirectory(Window.ShippedResources, zip);
        // LoadZipFile returns true once the zip's files are in the empty folder; the normal two
        // load calls then work.
        Assert.True(window.ResourceManager.LoadZipFile(zip));
        window.ResourceManager.LoadResourceInfo();
        window.ResourceManager.LoadServicesData();

        var dates = window.ResourceManager.GetVersionDates();
        // Seven entries of the form "Name: version - date"; the first is expected to carry today's
        // date in the current culture's short format.
        Assert.Equal(7, dates.Count);
        Assert.Equal("CanonicalAlgorithms: 1.0 - " + DateTime.Now.ToString("d"), dates[0]);
        Assert.StartsWith("SpContentInfo: 1.0 - ", dates[6]);
    }

    [Fact]
    public void ModReviewViewServiceGivesTableLayoutsAndNestedNodes()
    {
        var window = new Window();
        var viewService = new ModReviewViewService(window.ResourceProvider);
        // The service is built on its own and needs LoadData before any lookup.
        viewService.LoadData();
        Assert.Equal(new[] { "Certificate", "Algorithm", "Properties", "Reference" },
            viewService.GetColumnFormatList("ApprovedAlgorithms").Select(x => x.ColumnName));
        Assert.Equal("Certificate", viewService.GetTableFormatInfo("ApprovedAlgorithms").SplitColumnName);
        // An unknown table name gives null rather than an exception.
        Assert.Null(viewService.GetTableFormatInfo("NoSuchTable"));
        Assert.Equal("CondSelfTestList", viewService.GetItemNode("CondSelfTestList").ViewSource);
        Assert.Equal("SecurityLevelInfo.SecLevels", viewService.GetItemNode("SecurityLevels").ViewSource);
    }

    [Fact]
    public void ReferenceInfoListSplitsLocationsAndSkipsUnknownIds()
    {
        var window = new Window();
        var referenceService = new ReferenceInfoService(window.ResourceProvider);
        referenceService.LoadData();
        // "Unknown" has no entry and is dropped, leaving two results. The text after ">" becomes
        // LocationData and stays appended to the name, while an id without ">" gets the location
        // held in the data.
        var refs = referenceService.GetReferenceInfoList(new List<string> { "ISO19790>7.10", "Unknown", "SP800-140B" });
        Assert.Equal(2, refs.Count);
        Assert.Equal("ISO/IEC 19790:2012>7.10", refs[0].Name);
        Assert.Equal("7.10", refs[0].LocationData);
        Assert.Equal("SP 800-140B", refs[1].Name);
        Assert.Equal("Section 4", refs[1].LocationData);
        // Looking up the bare id directly gives an empty LocationData.
        Assert.Equal("", referenceService.GetRefInfo("ISO19790").LocationData);
    }

    /// <summary>
    /// Writes a one-entry group for Publications with the given source list, points a new directory
    /// service at the folder and opens the group, so callers can query sources at once.
    /// </summary>
    static ResourceDataProvider Group(string dir, string sources)
    {
        File.WriteAllText(Path.Combine(dir, "ResourceDataGroup.json"), "[{\"resourceName\": \"Publications\", \"resourceSourceList\": [" + sources + "]}]");
        var directoryService = new CmvpDirectoryService();
        directoryService.ChangeResourceDirectory(dir);
        var provider = new ResourceDataProvider(directoryService);
        provider.OpenGroup();
        return provider;
    }

    [Fact]
    public void FileWithVersionTakesTheHighestFileAndItsVersion()
    {
        string dir = Directory.CreateTempSubdirectory("modverify").FullName;
        // The newer file is written first, so the choice of 1.2 cannot come from the order the
        // files were created in; the version is taken from the matched name.
        File.WriteAllText(Path.Combine(dir, "Pubs-1.2.json"), "{\"publications\": [{\"publicationId\": 2, \"name\": \"new\"}]}");
        File.WriteAllText(Path.Combine(dir, "Pubs-1.0.json"), "{\"publications\": [{\"publicationId\": 1, \"name\": \"old\"}]}");
        var provider = Group(dir, "{\"sourceType\": \"FileWithVersion\", \"sourceRootProperty\": \"publications\", \"sourcePath\": \"Pubs-*.json\"}");
        Assert.Equal("1.2", provider.GetResourceDataVersionOnly("Publications"));
        var publications = new PublicationsService(provider);
        publications.LoadData();
        Assert.Equal("new", publications.GetPubNameFromPubId(2));
        Assert.Equal("Publications: 1.2", publications.ResourceVersion);
    }

    [Fact]
    public void MissingGroupEntryOrResourceFileFails()
    {
        string dir = Directory.CreateTempSubdirectory("modverify").FullName;
        var provider = Group(dir, "{\"sourceType\": \"File\", \"sourceRootProperty\": \"publications\", \"sourcePath\": \"Missing.json\"}");
        // A resource name absent from the group fails when its source is asked for.
        Assert.Equal("Resource data list not found: IsoSections", Assert.Throws<Exception>(() => provider.GetActiveSource("IsoSections")).Message);
        // The group opens without error; the missing file only surfaces when a service loads its
        // data.
        Assert.Equal("No resource data file: Missing.json", Assert.Throws<Exception>(() => new PublicationsService(provider).LoadData()).Message);
    }

    [Fact]
    public void NameIdMatchFillsAndChecksIdsAndNames()
    {
        var algorithms = new Window().AlgorithmsService;
        // The tuple holds the id, the name, two flags and a message. A blank id is filled from the
        // trimmed name and both flags are true; when the pair is already consistent the second
        // flag is false and the message empty.
        Assert.Equal((3, "AES-GCM", true, true, "ID blank for Name: AES-GCM"), algorithms.NameIdMatch(0, " AES-GCM ", "ALGO"));
        Assert.Equal((0, "AES-XYZ", false, false, "No matching ID for Name: AES-XYZ"), algorithms.NameIdMatch(0, "AES-XYZ", "ALGO"));
        Assert.Equal((2, "BC-Auth", true, true, "Name blank for ID: 2"), algorithms.NameIdMatch(2, "", "SF"));
        Assert.Equal((99, "", false, false, "No matching Name for ID: 99"), algorithms.NameIdMatch(99, "", "SF"));
        Assert.Equal((1, "BC-UnAuth", true, false, ""), algorithms.NameIdMatch(1, "BC-UnAuth", "SF"));
        Assert.Equal((1, "SHA", false, false, "Name and ID mismatch: SHA:1"), algorithms.NameIdMatch(1, "SHA", "SF"));
        Assert.Equal((0, "", false, false, "Both values are empty"), algorithms.NameIdMatch(0, "", "ALGO"));
        // Only "ALGO" and "SF" are match types; any other gives zeros, an empty name and this
        // message.
        Assert.Equal((0, "", false, false, "Invalid Match Type"), algorithms.NameIdMatch(1, "AES-CBC", "CERT"));
    }

    [Fact]
    public void GetMissingReturnsCopiesOfItemsNotInTheList()
    {
        var supplemental = new Window().SupplementalItemService;
        var missing = supplemental.GetMissing(new List<int> { 1, 3 });
        // GetMissing returns the items whose ids are not in the given list, here 2 and 4 out of
        // four items.
        Assert.Equal(new[] { 2, 4 }, missing.Select(x => x.SuppId));
        missing[0].Name = "changed";
        // Renaming a returned item leaves the service's own item unchanged, so the items are
        // copies.
        Assert.Equal("Hybrid", supplemental.GetSupplementalItem(2).Name);
        Assert.Equal(4, supplemental.GetMissing(new List<int>()).Count);
    }
}
