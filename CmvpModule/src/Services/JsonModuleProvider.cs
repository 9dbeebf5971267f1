/*
 * Stores each module as a JSON file named after the module in the directory service's
 * ModDocsDirectory. ReadModule remembers the name and path it used. SaveModule writes back to that
 * remembered path unless it is given a new name, so a read or a named save must come first. Before
 * an existing file is overwritten, it is copied to a .bck file, replacing any earlier backup.
 */
using CmvpModule;
using System;
using System.IO;

namespace CmvpModule.Services;

public class JsonModuleProvider : IModuleProvider
{
    private readonly CmvpResources.Services.CmvpDirectoryService _directoryService;

    private string _moduleName;
    private string _moduleFilename;

    public JsonModuleProvider(CmvpResources.Services.CmvpDirectoryService directoryService)
    {
        _directoryService = directoryService;

        _moduleName = "";
        _moduleFilename = "";
    }

    public string ReadModule(string moduleName)
    {
        _moduleName = moduleName;
        _moduleFilename = Path.Combine(_directoryService.ModDocsDirectory, $"{_moduleName}.json");

        return File.ReadAllText(_moduleFilename);

    }

    public void SaveModule(string moduleStr, string newName = "")
    {
        // An empty newName keeps the path from the last read or named save. A non-empty one also
        // becomes the path for later unnamed saves.
        if (!newName.Equals(""))
        {
            _moduleName = newName;
            _moduleFilename = Path.Combine(_directoryService.ModDocsDirectory, $"{newName}.json");
        }

        if (File.Exists(_moduleFilename))
        {
            string backupFilename = $"{_moduleFilename}.bck";
            File.Copy(_moduleFilename, backupFilename, true);
        }

        File.WriteAllText(_moduleFilename, moduleStr);
    }
}
