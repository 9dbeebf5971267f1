/*
 * Maps a field name to a string value read from the current module. A table of FieldInfo entries
 * pairs each name with a kind and a parameterless delegate that reads the module. BuildField finds
 * the entry, invokes its delegate for "Property" entries, and returns "" for unknown names, other
 * kinds, or null or empty results. SetModule has to be called before BuildField, because the
 * delegates read _module.
 */
using System;
using System.Collections.Generic;
using CmvpResources;
using CmvpModule;

namespace TableBuilderSystem
{
    public class FieldBuilder
    {
        // Data Members====================================================================

        private Module _module;
        private List<FieldInfo> _fieldInfoList;

        // Constructors====================================================================

        public FieldBuilder() 
        {
            // The table is built once per instance, but each delegate reads _module only when
            // invoked, so a later SetModule call takes effect without rebuilding it.
            _fieldInfoList = GetFieldInfoList();
        }


        public void SetModule(Module module)
        {
            _module = module;
        }

        private List<FieldInfo> GetFieldInfoList()
        {
            /// This table defines the different fields that can be used in a table, the type of field it is, and the function to retrieve the value.            
            /// Property - the vendor/module/chip properties found on the module screen

            List<FieldInfo> fieldList = new()
            {
                new FieldInfo("VendorName", "Property", typeof(string), delegate () { return _module.VendorInfo.VendorName; }),
                new FieldInfo("ModuleName", "Property", typeof(string), delegate () { return _module.ModuleInfo.Name; }),
                new FieldInfo("ModuleType", "Property", typeof(string), delegate () { return _module.ModuleInfo.Type; }),
                new FieldInfo("OpEnvType", "Property", typeof(string), delegate () { return _module.ModuleInfo.OpEnvType; }),
                new FieldInfo("ModuleEmbodiment", "Property", typeof(string), delegate () { return _module.ModuleInfo.Embodiment; }),
                new FieldInfo("SubChip", "Property", typeof(string), delegate () { return _module.GetSupplementalSetting("SubChip") ? "SubChip" : ""; })
            };
            return fieldList;
        }

        public string BuildField(string fieldName)
        {
            // Find returns the first entry whose name matches exactly and case-sensitively, so
            // "vendorname" finds nothing and yields "".
            FieldInfo? fieldInfo = _fieldInfoList.Find(x => x.FieldName == fieldName);
            if (fieldInfo == null)
            {
                return "";
            }

            if (fieldInfo.FieldType.Equals ("Property"))
            {                    
                // The delegate is invoked with no arguments and its result is cast to string,
                // which matches the string ReturnType of every entry in the table.
                string? fieldValue = (string?)fieldInfo.FieldDelegate.DynamicInvoke();
                return string.IsNullOrEmpty(fieldValue) ? "" : fieldValue;
            }
            else
            {
                return "";
            }
        }

    }

    public class FieldInfo
    {
        public string FieldName { get; set; }
        public string FieldType { get; set; }
        public Type ReturnType { get; set; }     
        public Delegate FieldDelegate { get; set; }

        public FieldInfo(string fName, string fType, Type rType, Delegate fDelegate)
        {
            FieldName = fName;
            FieldType = fType;
            ReturnType = rType;
            FieldDelegate = fDelegate;              // Note the Delegate must return the ReturnType specified      
        }
    }
}
