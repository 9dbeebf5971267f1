namespace CmvpResources.Providers;
using System;
using System.Text.Json;

public interface IReviewProvider
{
    Boolean ReviewExists();
    JsonElement GetReview();
    /// <summary>
    /// The caller decides on each save whether a backup is made.
    /// </summary>
    void SaveReview(JsonElement review, Boolean createBackup);
    void SetName(string name);
}
