namespace PosServer.Data.DTO.Responses.DTOs;

using System.Text.Json.Serialization;


/// <summary>
/// One page of records; AllPageCount tells how many pages there are in all.
/// </summary>
public class ResponseWithPaginationData<T> : ResponseWithRecords<T>
{
    [JsonPropertyName("all_page_count")]
    public int AllPageCount { get; set; }

    [JsonPropertyName("page_size")]
    public int PageSize { get; set; }

    [JsonPropertyName("all_records_count")]
    public int AllRecordsCount { get; set; }

    [JsonPropertyName("current_page_number")]
    public int CurrentPageNumber { get; set; }
}
