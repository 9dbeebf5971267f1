/*
 * Lists the names of available checklists, one string per checklist.
 */
namespace CmvpResources.Providers {
    public interface IChecklistListProvider {
        List<string> GetChecklistList();
    }
}
