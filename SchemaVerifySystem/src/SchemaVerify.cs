using System;
using System.Collections.Generic;
// NuGet packages
// https://www.nuget.org/packages/JsonSchema.Net
using Json.Schema;
using System.Text.Json;
using System.Text.Json.Nodes;


namespace SchemaVerifySystem
{
    /// <summary>
    /// Malformed schema or JSON text throws from parsing instead of returning messages.
    /// </summary>
    public class SchemaVerify
    {
        // This function takes a json schema string and a json string , 
        // and validates the json string against the schema

        // The output is a list of the paths and errors that are present
        public List<String> VerifyAgainstSchema(string schemaText, string jsonText)
        {
            var errorList = new List<String>();
            // Create the schema from the schema string
            JsonSchema schema = JsonSchema.FromText(schemaText);

            // Create the data from the string
            JsonNode instance = JsonNode.Parse(jsonText);

            // Evaluate the instance against the schema, using list output to report all errors
            var options = new EvaluationOptions();
            // List output flattens nested results into one entry per schema location, so every
            // failing keyword appears in Details rather than only the first or top-level error.
            options.OutputFormat = OutputFormat.List;
            var results = schema.Evaluate(instance, options);

            // Test all failures in propertires
            foreach (var res in results.Details) {
                // Entries without errors are skipped, so a valid document yields an empty list.
                if(res.HasErrors == true)
                {
                    var evalPath = "Eval Path: " + res.EvaluationPath  + " - Intance Loc: " + res.InstanceLocation;
                    foreach (var error in res.Errors) {
                        // One line per error keyword; Key is the keyword name and Value its
                        // message, so one location can produce several lines.
                        errorList.Add(evalPath + " - " + error.Key + ": " + error.Value);
                    }
                }
                
            }
            return errorList;
        }
    }
}
