/*
 * Maps a JSON object with "binding", "triggerValue" and "setterList" keys onto one item that holds
 * a list of SetterItem entries.
 */
using System.Collections.Generic;
using System.Text.Json.Serialization;

namespace CmvpResources.Models;

public class TriggerItem
{
    [JsonPropertyName("binding")]
    public string Binding { get; set; }
    [JsonPropertyName("triggerValue")]
    public string TriggerValue { get; set; }
    [JsonPropertyName("setterList")]
    public List<SetterItem> SetterList { get; set; }
}
