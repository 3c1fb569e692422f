/*
 * Generic asynchronous store: add, update and delete return success flags, and items are fetched
 * by string id or all at once, with an optional forced refresh.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

namespace TelviVia
{
    public interface IDataStore<T>
    {
        Task<bool> AddItemAsync(T item);
        Task<bool> UpdateItemAsync(T item);
        Task<bool> DeleteItemAsync(string id);
        Task<T> GetItemAsync(string id);
        Task<IEnumerable<T>> GetItemsAsync(bool forceRefresh = false);
    }
}
