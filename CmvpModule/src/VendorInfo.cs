/*
 * Vendor contact record: a vendor name, three address lines, city, state or province, postal code,
 * country, website, product link, and two contacts with a name, email, phone and fax each. Every
 * field is a string that starts empty and is copied by the copy constructor.
 */
using System.Text.Json;
using System.Text.Json.Serialization;

namespace CmvpModule;

public class VendorInfo
{
    /// <summary>
    /// JsonPropertyName fixes each JSON key whatever naming policy the serializer options set. For
    /// example, the camelCase policy used elsewhere in these services has no effect on these keys.
    /// </summary>
    [JsonPropertyName("vendorName")]
    public string VendorName { get; set; }
    [JsonPropertyName("addressLine1")]
    public string AddressLine1 { get; set; }
    [JsonPropertyName("addressLine2")]
    public string AddressLine2 { get; set; }
    [JsonPropertyName("addressLine3")]
    public string AddressLine3 { get; set; }
    [JsonPropertyName("city")]
    public string City { get; set; }
    [JsonPropertyName("stateProvince")]
    public string StateProvince { get; set; }
    [JsonPropertyName("postalCode")]
    public string PostalCode { get; set; }
    [JsonPropertyName("country")]
    public string Country { get; set; }
    [JsonPropertyName("website")]
    public string Website { get; set; }
    [JsonPropertyName("productLink")]
    public string ProductLink { get; set; }
    /// <summary>
    /// The two contacts are held as numbered parallel fields rather than as a list, so the record
    /// holds at most two contacts.
    /// </summary>
    [JsonPropertyName("contactName1")]
    public string ContactName1 { get; set; }
    [JsonPropertyName("email1")]
    public string Email1 { get; set; }
    [JsonPropertyName("phone1")]
    public string Phone1 { get; set; }
    [JsonPropertyName("fax1")]
    public string Fax1 { get; set; }
    [JsonPropertyName("contactName2")]
    public string ContactName2 { get; set; }
    [JsonPropertyName("email2")]
    public string Email2 { get; set; }
    [JsonPropertyName("phone2")]
    public string Phone2 { get; set; }
    [JsonPropertyName("fax2")]
    public string Fax2 { get; set; }

    /// <summary>
    /// Because every field starts as "", a field absent from the JSON deserializes as an empty
    /// string, and callers can compare or concatenate without null checks.
    /// </summary>
    public VendorInfo()
    {
        this.VendorName = "";
        this.AddressLine1 = "";
        this.AddressLine2 = "";
        this.AddressLine3 = "";
        this.City = "";
        this.StateProvince = "";
        this.PostalCode = "";
        this.Country = "";
        this.Website = "";
        this.ProductLink = "";
        this.ContactName1 = "";
        this.Email1 = "";
        this.Phone1 = "";
        this.Fax1 = "";
        this.ContactName2 = "";
        this.Email2 = "";
        this.Phone2 = "";
        this.Fax2 = "";
    }
    
    /// <summary>
    /// Copies all eighteen fields. Strings are immutable, so later assignments on either object
    /// never show in the other.
    /// </summary>
    public VendorInfo(VendorInfo other)
    {
        this.VendorName = other.VendorName;
        this.AddressLine1 = other.AddressLine1;
        this.AddressLine2 = other.AddressLine2;
        this.AddressLine3 = other.AddressLine3;
        this.City = other.City;
        this.StateProvince = other.StateProvince;
        this.PostalCode = other.PostalCode;
        this.Country = other.Country;
        this.Website = other.Website;
        this.ProductLink = other.ProductLink;
        this.ContactName1 = other.ContactName1;
        this.Email1 = other.Email1;
        this.Phone1 = other.Phone1;
        this.Fax1 = other.Fax1;
        this.ContactName2 = other.ContactName2;
        this.Email2 = other.Email2;
        this.Phone2 = other.Phone2;
        this.Fax2 = other.Fax2;
    }
}
