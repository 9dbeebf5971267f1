/*
 * Contract for loading and updating data, and for listing version dates as strings.
 */
namespace CmvpResources.Services;

using System.Collections.Generic;

public interface ICmvpService
{
    void LoadData();
    void UpdateData();
    List<string> GetVersionDates();
}
