/*
 * Selects a checklist by name, then reads it, saves it and reports its version.
 */
using System.Text.Json;

namespace CmvpResources.Providers {
    public interface IChecklistProvider {
        void SetChecklist(string checklistName);

        JsonElement GetChecklist();

        void SaveChecklist(JsonElement checklistElement);

        string GetVersion();
    }
}
