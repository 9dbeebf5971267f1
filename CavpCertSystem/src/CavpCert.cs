/*
 * Carries the identifying fields of one validation certificate, as read from JSON: vendor,
 * certificate name, numeric validation id, and implementation name, version, type and
 * organization. Instances can be copied field by field and sort by certificate name alone.
 */
using System.Text.Json.Serialization;

namespace CavpCertSystem
{
    [JsonNumberHandling(JsonNumberHandling.AllowReadingFromString)]
    public class CavpCert : IComparable
    {
        [JsonPropertyName("vendorName")]
        public string VendorName { get; set; }
        [JsonPropertyName("certName")]
        public string CertName { get; set; }
        [JsonPropertyName("validationId")]
        public int ValidationId { get; set; }
        [JsonPropertyName("implName")]
        public string ImplName { get; set; }
        [JsonPropertyName("implVersion")]
        public string ImplVersion { get; set; }
        [JsonPropertyName("implType")]
        public string ImplType { get; set; }
        [JsonPropertyName("implOrganization")]
        public string ImplOrganization { get; set; }

        public CavpCert()
        {
            VendorName = "";
            CertName = "";
            ValidationId = 0;
            ImplName = "";
            ImplVersion = "";
            ImplType = "";
            ImplOrganization = "";
        }

        /// <summary>
        /// Copies each field as it is, so null strings in the source stay null here, unlike the
        /// null-to-empty copying in CavpAlgoCap and CavpAlgoProp.
        /// </summary>
        public CavpCert(CavpCert cavpCert)
        {
            VendorName = cavpCert.VendorName;
            CertName = cavpCert.CertName;
            ValidationId = cavpCert.ValidationId;
            ImplName = cavpCert.ImplName;
            ImplVersion = cavpCert.ImplVersion;
            ImplType = cavpCert.ImplType;
            ImplOrganization = cavpCert.ImplOrganization;
        }

        // Implement the CompareTo method required by the System.IComparable interface
        int IComparable.CompareTo(object obj)
        {
            // Sorting uses only CertName with culture-sensitive string.Compare, so two
            // certificates with the same name sort as equal whatever their ids. Any other object
            // type makes the cast throw.
            CavpCert otherCavpCert = (CavpCert)obj;
            return string.Compare(CertName, otherCavpCert.CertName);
        }
    }
}
