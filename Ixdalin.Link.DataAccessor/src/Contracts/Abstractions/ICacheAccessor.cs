/*
 * Contract for a key-value cache of DataDto entries; every operation returns a Result describing
 * success or failure, and reads also carry the found entry.
 */
using System.Threading.Tasks;
using Ixdalin.Link.Utilities.Extensions.Result;
using Ixdalin.Link.DataAccessor.Contracts.Models;

namespace Ixdalin.Link.DataAccessor.Contracts.Abstractions
{
    /// <summary>
    /// Declares the methods for cache access functions
    /// </summary>
    public interface ICacheAccessor
    {
        Task<Result<DataDto>> GetEntry(string key);
        Task<Result> SaveEntry(DataDto obj);
        Task<Result> UpdateEntry(DataDto obj);
        Task<Result> DeleteEntry(string key);
    }
}
