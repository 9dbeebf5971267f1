/*
 * Builds the program's services in one object for tests, on a temporary folder of its own. That
 * folder serves both as the module folder and as the parent of the resource folder. The
 * constructor fills the resource folder with the shipped files or leaves it empty, points the
 * directory service at it and builds the provider. It registers five data services with the
 * resource manager and builds the validation, module and table services on top. With start true it
 * loads resource info and then service data, so lookups work at once.
 */
using CavpCertSystem.Services;
using CmvpModule.Services;
using CmvpResources;
using CmvpResources.Providers;
using CmvpResources.Services;
using IdNumVerifySystem;
using MisRuleSystem;
using RuleValidateSystem;
using SchemaVerifySystem;
using TableBuilderSystem;

namespace Tests;

/// <summary>
/// The parts joined as MainWindow's constructor joins them, on a resource folder of the test's own.
/// </summary>
public class Window
{
    /// <summary>
    /// Each Window gets a fresh temporary folder, so modules written by one test are not seen by
    /// another.
    /// </summary>
    public readonly string Dir = Directory.CreateTempSubdirectory("modverify").FullName;
    public readonly CmvpDirectoryService DirectoryService = new CmvpDirectoryService();
    public readonly ResourceDataProvider ResourceProvider;
    public readonly CmvpResourceManager ResourceManager;
    public readonly AlgorithmsService AlgorithmsService;
    public readonly IsoSectionService IsoSectionService;
    public readonly SupplementalItemService SupplementalItemService;
    public readonly PublicationsService PublicationsService;
    public readonly SpContentService SpContentService;
    public readonly MisRuleEngine RuleEngine = new MisRuleEngine();
    public readonly RuleValidate RuleValidate;
    public readonly SchemaVerify SchemaVerify = new SchemaVerify();
    public readonly ModuleService ModuleService;
    public readonly TableResourceService TableResourceService;
    public readonly TableBuilder TableBuilder;
    public readonly FieldBuilder FieldBuilder = new FieldBuilder();
    public readonly IdNumVerify IdNumVerify;

    public static string ShippedResources => Path.Combine(AppContext.BaseDirectory, "ResourceFiles");

    /// <summary>
    /// Samples are read from the data folder under the test program's base directory.
    /// </summary>
    public static string Data(string file) => File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "data", file));

    /// <summary>
    /// Writes text as the file "name.json" in the module folder, as Select Module finds it.
    /// </summary>
    public void PutModule(string name, string text) => File.WriteAllText(Path.Combine(Dir, name + ".json"), text);

    /// <summary>
    /// Select Module, then Load and Upgrade, as their handlers run them.
    /// </summary>
    public CmvpModule.Module Load(string name)
    {
        // ReadModule has to come first; GetModule then returns the module as upgraded.
        ModuleService.ReadModule(name);
        ModuleService.LoadAndUpgradeModule();
        return ModuleService.GetModule();
    }

    /// <summary>
    /// With shipped true the resource folder holds a copy of ResourceFiles; otherwise it is empty.
    /// </summary>
    public Window(bool shipped = true, bool start = true)
    {
        string resourceDir = Path.Combine(Dir, "ResourceFiles");
        Directory.CreateDirectory(resourceDir);
        // The resource folder was just created, so File.Copy finds no existing file to overwrite.
        if (shipped)
            foreach (var file in Directory.GetFiles(ShippedResources))
                File.Copy(file, Path.Combine(resourceDir, Path.GetFileName(file)));
        DirectoryService.ChangeResourceDirectory(resourceDir);
        DirectoryService.SetModDocsDirectory(Dir);

        ResourceProvider = new ResourceDataProvider(DirectoryService);
        ResourceProvider.SetIgnoreEndpoints(true);
        ResourceManager = new CmvpResourceManager(DirectoryService, ResourceProvider);
        AlgorithmsService = new AlgorithmsService(ResourceProvider);
        IsoSectionService = new IsoSectionService(ResourceProvider);
        SupplementalItemService = new SupplementalItemService(ResourceProvider);
        PublicationsService = new PublicationsService(ResourceProvider);
        SpContentService = new SpContentService(ResourceProvider);
        // These registered services are the ones LoadServicesData fills.
        ResourceManager.AddService(AlgorithmsService);
        ResourceManager.AddService(IsoSectionService);
        ResourceManager.AddService(SupplementalItemService);
        ResourceManager.AddService(PublicationsService);
        ResourceManager.AddService(SpContentService);

        RuleValidate = new RuleValidate(AlgorithmsService, RuleEngine);
        // ModuleService reads modules and capability files through the directory service and
        // upgrades them using the schema resources.
        ModuleService = new ModuleService(new JsonModuleProvider(DirectoryService), new ModuleSchemaUpgradeService(ResourceProvider),
            new JsonCavpOeAlgoFullProvider(DirectoryService), AlgorithmsService);
        TableResourceService = new TableResourceService(IsoSectionService, SupplementalItemService, AlgorithmsService, PublicationsService);
        TableBuilder = new TableBuilder(TableResourceService);
        IdNumVerify = new IdNumVerify(AlgorithmsService);

        // With start false the caller runs LoadResourceInfo and then LoadServicesData itself,
        // after preparing the folder.
        if (start)
        {
            ResourceManager.LoadResourceInfo();
            ResourceManager.LoadServicesData();
        }
    }
}
