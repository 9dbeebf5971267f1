namespace CmvpResources.Providers;
using System;
using System.Text.Json;

public interface IChecklistProvider
{
    /// <summary>
    /// Selects a checklist by name.
    /// </summary>
    void SetChecklist(String name);
    JsonElement GetChecklist();
    void SaveChecklist(JsonElement checklistString);
    String GetVersion();
}
