namespace CmvpResources.Providers;
using System;
using System.Collections.Generic;

public interface IChecklistListProvider
{
    /// <summary>
    /// Checklists are identified only by name strings.
    /// </summary>
    List<String> GetChecklistList();
}
