/*
 * Declares lookups over a tree of SysCode entries linked by ParentId, where roots have no parent
 * and, in the example and tests, each entry's TopStandardCode is its root's StandardCode. Queries
 * go by parent id, by code, or by standard code within a parent or within one root's tree.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Volo.Abp.Domain.Repositories;

namespace IxvoLio.Abp.Platform.SysCodes;

public interface ISysCodeRepository : IRepository<SysCode, long>
{
    /// <summary>
    /// A null parentId selects the roots.
    /// </summary>
    Task<List<SysCode>> GetChildrenAsync(long? parentId, bool includeDetails = false, CancellationToken cancellationToken = default);

    Task<List<SysCode>> GetChildrenAsync(string topStandardCode, string standardCode = "", bool includeDetails = false, CancellationToken cancellationToken = default);

    Task<bool> HasChildrenAsync(long? parentId, CancellationToken cancellationToken = default);

    Task<int> GetMaxSortIndexAsync(long? parentId, CancellationToken cancellationToken = default);

    /// <summary>
    /// Reaches below direct children: the tests expect grandchildren too.
    /// </summary>
    Task<List<SysCode>> GetAllChildrenWithParentCodeAsync(string code, long? parentId, bool includeDetails = false, CancellationToken cancellationToken = default);

    Task<SysCode> GetByCodeAsync(string code, CancellationToken cancellationToken = default);

    Task<SysCode> GetByStandardCodeAsync(string standardCode, long? parentId = null, CancellationToken cancellationToken = default);

    Task<SysCode> GetByStandardCodeAsync(string standardCode, string topStandardCode, CancellationToken cancellationToken = default);

    /// <summary>
    /// A given id is left out of the check.
    /// </summary>
    Task<bool> ExistStandardCodeAsync(string standardCode, long? parentId = null, long? id = null, CancellationToken cancellationToken = default);
}
