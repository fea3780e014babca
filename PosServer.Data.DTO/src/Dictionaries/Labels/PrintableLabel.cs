namespace PosServer.Data.DTO.Dictionaries.Labels;

using System.Text.Json.Serialization;


/// <summary>
/// Label print template; ZplCode is the ZPL text with placeholders filled in before printing.
/// </summary>
public class PrintableLabel
{
    [JsonPropertyName("id")]
    public required int Id { get; set; }

    [JsonPropertyName("name")]
    public required string Name { get; set; }

    [JsonPropertyName("zpl_code")]
    public string ZplCode { get; set; }

    [JsonPropertyName("description")]
    public string Description { get; set; }

    [JsonPropertyName("label_template")]
    public string LabelTemplate { get; set; }

    [JsonPropertyName("label_type")]
    public string LabelType { get; set; }

    [JsonPropertyName("label_format")]
    public string LabelFormat { get; set; }

    [JsonPropertyName("label_width")]
    public double LabelWidth { get; set; }

    [JsonPropertyName("label_height")]
    public double LabelHeight { get; set; }
}
