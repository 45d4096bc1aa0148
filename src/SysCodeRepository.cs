/*
 * Entity Framework Core repository for SysCode rows, which form a tree through ParentId and also
 * carry Code, StandardCode and TopStandardCode. Its queries fetch a node's children by parent id
 * or by a top/standard code pair, test for children, find the highest SortIndex under a parent,
 * match codes by prefix, and check StandardCode uniqueness among siblings. Each list query orders
 * by SortIndex and then Id, so equal sort indexes still come back in a stable order, and
 * includeDetails chooses WithDetailsAsync over the plain DbSet.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.EntityFrameworkCore;
using Volo.Abp.Domain.Repositories.EntityFrameworkCore;
using Volo.Abp.EntityFrameworkCore;
using IxvoLio.Abp.Platform.EntityFrameworkCore;

namespace IxvoLio.Abp.Platform.SysCodes;

public class SysCodeRepository : EfCoreRepository<PlatformDbContext, SysCode, long>, ISysCodeRepository
{
    public SysCodeRepository(IDbContextProvider<PlatformDbContext> dbContextProvider)
        : base(dbContextProvider)
    {
    }

    /// <summary>
    /// A null parentId returns the root rows, because EF Core translates a comparison with a null
    /// parameter into an IS NULL test.
    /// </summary>
    public async Task<List<SysCode>> GetChildrenAsync(long? parentId, bool includeDetails = false, CancellationToken cancellationToken = default)
    {
        var dbSet = includeDetails ? await WithDetailsAsync().ConfigureAwait(false) : await GetDbSetAsync().ConfigureAwait(false);
        return await dbSet.Where(x => x.ParentId == parentId).OrderBy(x => x.SortIndex).ThenBy(x => x.Id).ToListAsync(GetCancellationToken(cancellationToken)).ConfigureAwait(false);
    }

    public async Task<List<SysCode>> GetChildrenAsync(string topStandardCode, string standardCode = "", bool includeDetails = false, CancellationToken cancellationToken = default)
    {
        // With no standardCode, this returns the rows in the topStandardCode group whose
        // StandardCode equals topStandardCode itself, not the children of some node.
        if (standardCode.IsNullOrWhiteSpace())
        {
            var dbSet = includeDetails ? await WithDetailsAsync().ConfigureAwait(false) : await GetDbSetAsync().ConfigureAwait(false);
            return await dbSet.Where(x => x.TopStandardCode.Equals(topStandardCode) && x.StandardCode.Equals(topStandardCode))
                .OrderBy(x => x.SortIndex).ThenBy(x => x.Id).ToListAsync(GetCancellationToken(cancellationToken)).ConfigureAwait(false);
        }

        // Otherwise it first finds the node matching the code pair and then lists that node's
        // direct children; a missing node yields null rather than an empty list.
        var entity = await (await GetDbSetAsync().ConfigureAwait(false)).FirstOrDefaultAsync(x => x.TopStandardCode.Equals(topStandardCode) && x.StandardCode.Equals(standardCode), cancellationToken).ConfigureAwait(false);
        if (entity == null) return null;
        var dbSet2 = includeDetails ? await WithDetailsAsync().ConfigureAwait(false) : await GetDbSetAsync().ConfigureAwait(false);
        return await dbSet2.Where(x => x.ParentId == entity.Id).OrderBy(x => x.SortIndex).ThenBy(x => x.Id)
            .ToListAsync(GetCancellationToken(cancellationToken)).ConfigureAwait(false);
    }

    public async Task<bool> HasChildrenAsync(long?parentId, CancellationToken cancellationToken = default)
    {
        return await (await GetDbSetAsync().ConfigureAwait(false)).AnyAsync(x => x.ParentId.Equals(parentId), cancellationToken).ConfigureAwait(false);
    }


    public async Task<int> GetMaxSortIndexAsync(long? parentId, CancellationToken cancellationToken = default)
    {
        // Sorting in descending order makes the first sibling the one with the largest SortIndex:
        // siblings with 1, 3 and 2 give 3. A parent with no children gives 0.
        var entity = await (await GetDbSetAsync().ConfigureAwait(false)).OrderByDescending(x => x.SortIndex).FirstOrDefaultAsync(x =>
                x.ParentId.Equals(parentId), cancellationToken).ConfigureAwait(false);
        return entity?.SortIndex ?? 0;
    }

    public async Task<List<SysCode>> GetAllChildrenWithParentCodeAsync(string code, long? parentId, bool includeDetails = false, CancellationToken cancellationToken = default)
    {
        var dbSet = includeDetails ? await WithDetailsAsync().ConfigureAwait(false) : await GetDbSetAsync().ConfigureAwait(false);
        // This is a prefix match on Code: "01" matches "01", "0102" and "010203". The row whose Id
        // equals parentId is left out, so only rows below it remain.
        return await dbSet.Where(x => x.Code.StartsWith(code) && x.Id != parentId).OrderBy(x => x.SortIndex).ThenBy(x => x.Id)
            .ToListAsync(GetCancellationToken(cancellationToken)).ConfigureAwait(false);
    }


    public Task<SysCode> GetByCodeAsync(string code, CancellationToken cancellationToken = default)
    {
        // The true argument loads details; FindAsync returns null when no row matches.
        return FindAsync(p => p.Code.Equals(code), true, cancellationToken);
    }

    public Task<SysCode> GetByStandardCodeAsync(string standardCode, long? parentId = null,
        CancellationToken cancellationToken = default)
    {
        // The same StandardCode may appear under different parents, so the parent is part of the
        // lookup.
        return FindAsync(p => p.StandardCode.Equals(standardCode) && p.ParentId.Equals(parentId), true, cancellationToken);
    }

    public Task<SysCode> GetByStandardCodeAsync(string standardCode, string topStandardCode,
        CancellationToken cancellationToken = default)
    {
        return FindAsync(p => p.StandardCode.Equals(standardCode) && p.TopStandardCode.Equals(topStandardCode), true, cancellationToken);
    }

    public async Task<bool> ExistStandardCodeAsync(string standardCode, long? parentId = null, long? id = null,
        CancellationToken cancellationToken = default)
    {
        // When an id is given, that row is excluded, so an entity being updated does not clash
        // with its own StandardCode.
        if (id.HasValue)
        {
            return await (await GetDbSetAsync().ConfigureAwait(false)).AnyAsync(p =>
                p.StandardCode.Equals(standardCode) && p.ParentId.Equals(parentId) && !p.Id.Equals(id), cancellationToken).ConfigureAwait(false);
        }

        return await (await GetDbSetAsync().ConfigureAwait(false)).AnyAsync(p =>
            p.StandardCode.Equals(standardCode) && p.ParentId.Equals(parentId), cancellationToken).ConfigureAwait(false);
    }
}
