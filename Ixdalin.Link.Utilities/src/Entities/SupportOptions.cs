/*
 * Options object holding the support contact address, with a default value.
 */
namespace Ixdalin.Link.Utilities.Entities;

public class SupportOptions
{
    public string SupportEmail { get; set; } = "support@company.example";
}
