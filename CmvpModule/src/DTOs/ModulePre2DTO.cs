/*
 * An empty data class with no fields or behavior.
 */
using CmvpModule.Services;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace CmvpModule.DTOs;

public class ModulePre2DTO
{

    public ModulePre2DTO()
    {
    }

}
