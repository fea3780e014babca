// Stands in for the maker's Get.Common.SqlLiteCache (not served): how values are mapped to and from the stored JSON.
namespace Get.Common.SqlLiteCache;

/// <summary>How stored values are written and read back.</summary>
public class MapperSettings
{
    /// <summary>An empty string is read back as null.</summary>
    public bool ParseEmptyStringToNull { get; set; }

    /// <summary>Null members are written (not left out), so required keys stay present.</summary>
    public bool SerializeNullValues { get; set; }

    /// <summary>Strings are read back with leading and trailing white space removed.</summary>
    public bool TrimWhiteSpace { get; set; }
}
