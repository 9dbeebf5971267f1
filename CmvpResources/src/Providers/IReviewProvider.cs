/*
 * Names a review, checks that its file exists, reads it and saves it.
 */
using System.Text.Json;

namespace CmvpResources.Providers {
    public interface IReviewProvider {

        bool ReviewExists();

        JsonElement GetReview();

        void SaveReview(JsonElement reviewElement, bool createBackup);
        void SetName(string name);
    }
}
