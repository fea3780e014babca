namespace PosServer.Data.DTO.Responses;

using Dictionaries.Employees;
using DTOs;
using System.Text.Json.Serialization;


/// <summary>
/// Server answer with all employees.
/// </summary>
public class EmployeesResponse
{
    [JsonPropertyName("data")]
    public ResponseWithRecords<Employee> Data { get; set; }
}
