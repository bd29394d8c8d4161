/*
 * Contract for loading, asynchronously, the list of T items under a parent S.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

namespace QUAVERIA.App.Portable.Services
{
    public interface IDataStore<T, S>
    {
        Task<List<T>> GetItemsAsync(S parent);
    }
}
