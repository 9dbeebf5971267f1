/*
 * Service wrapper around the checklist names that the checklist provider returns; UpdateData
 * simply reloads from the provider. Its version entry is not read from any data: each call stamps
 * the current date in the current culture's short date format.
 */
using System;
using System.Collections.Generic;
using System.Text.Json;
using CmvpResources.Providers;

namespace CmvpResources.Services
{
    public class ChecklistListService : ICmvpService
    {
        private IChecklistListProvider _checklistListProvider;

        private List<string> _checklistList;

        public List<string> ChecklistList => _checklistList;
        
        public ChecklistListService(IChecklistListProvider checklistListProvider)
        {
            _checklistListProvider = checklistListProvider;
        }

        public void LoadData()
        {
            _checklistList = _checklistListProvider.GetChecklistList();
        }

        public void UpdateData()
        {
            LoadData();
        }

        public List<string> GetVersionDates()
        {
            return new List<string> { "Directory - " + DateTime.Now.ToString("d") };
        }
    }
}
