using System;
using System.Collections.Generic;
using System.Data;
using CmvpModule;

namespace TableBuilderSystem
{
    public class TableBuilder
    {
        // Data Members====================================================================

        private Module _module;
        private readonly TableResourceService _tableResourceService;
        private List<TableInfo> _tableInfoList;

        // Constructors====================================================================

        public TableBuilder(TableResourceService tableResourceService)
        {
            _tableResourceService = tableResourceService;
            _tableInfoList = GetTableInfoList();
        }

        /// <summary>
        /// Tables are not cached, so after a module swap the next BuildTable call reads the new
        /// module.
        /// </summary>
        public void SetModule(Module module)
        {
            _module = module;
        }

        private List<TableInfo> GetTableInfoList()
        {
            /// This table defines the tables that can be built, their column names as TableFormat names them, and the function that gives one row of cell text per entry of the module list behind the table.
            /// A list value goes into its cell one entry per line.

            List<TableInfo> tableList = new()
            {
                new TableInfo("SecurityLevels", new[] { "Section", "Level" },
                    delegate () { return _module.SecurityLevelInfo.SecLevels.Select(x => new[] { _tableResourceService.GetSectionNumName(x.Section), x.Level == 0 ? "N/A" : x.Level.ToString() }); }),
                new TableInfo("ApprovedAlgorithms", new[] { "Certificate", "Algorithm", "Properties", "Reference" },
                    delegate () { return _module.CavpCertSet.CavpImplAlgoList.Select(x => new[] { x.CertName, x.AlgoDisplayName, x.PropertiesListStr.Replace(Environment.NewLine, "\n"), _tableResourceService.GetPublicationName(x.CanonicalAlgorithmId) }); }),
                new TableInfo("TestedOpEnvs", new[] { "OperatingSystem", "HardwarePlatform", "Processors", "PaaPai", "HypervisorHostOs", "Versions" },
                    delegate () { return _module.OpEnvSwFwHyTestedList.Select(x => new[] { x.OperatingSystem, x.HardwarePlatform, x.Processors, x.PaaPai, x.HypervisorHostOs, string.Join("\n", x.SwFwVersionList) }); }),
                new TableInfo("SupplementalSettings", new[] { "Question", "Setting" },
                    delegate () { return _module.SupplementalSettingList.Select(x => new[] { _tableResourceService.GetSuppQuestion(x.SuppId), x.Setting.ToString() }); })
            };
            return tableList;
        }

        /// <summary>
        /// An unknown table name gives an empty DataTable with no columns.
        /// </summary>
        public DataTable BuildTable(string tableName)
        {
            DataTable dataTable = new DataTable(tableName);
            // Lookup is an exact, case-sensitive match.
            TableInfo? tableInfo = _tableInfoList.Find(x => x.TableName == tableName);
            if (tableInfo == null)
            {
                return dataTable;
            }

            foreach (string columnName in tableInfo.ColumnNames)
            {
                dataTable.Columns.Add(columnName, typeof(string));
            }
            // The delegates read _module only when invoked, so SetModule must run before this.
            foreach (string[] row in (IEnumerable<string[]>)tableInfo.TableDelegate.DynamicInvoke())
            {
                dataTable.Rows.Add(row);
            }
            return dataTable;
        }

    }

    public class TableInfo
    {
        public string TableName { get; set; }
        public string[] ColumnNames { get; set; }
        public Delegate TableDelegate { get; set; }

        public TableInfo(string tName, string[] cNames, Delegate tDelegate)
        {
            TableName = tName;
            ColumnNames = cNames;
            TableDelegate = tDelegate;              // Note the Delegate must return one string[] per row, in ColumnNames order
        }
    }
}
