/*
 * A contract for reading a module's text by name and for saving that text back.
 */
namespace CmvpModule.Services;

public interface IModuleProvider
{
    public string ReadModule(string moduleName);
    public void SaveModule(string moduleStr, string filename = "");

}
