// Stand-in for Volo.Abp.EntityFrameworkCore's EfCoreRepository: the members that the repository calls, on EF Core.
using System;
using System.Linq;
using System.Linq.Expressions;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.EntityFrameworkCore;
using Volo.Abp.EntityFrameworkCore;

namespace Volo.Abp.Domain.Repositories.EntityFrameworkCore;

public abstract class EfCoreRepository<TDbContext, TEntity, TKey>
    where TDbContext : DbContext
    where TEntity : class
{
    private readonly IDbContextProvider<TDbContext> _dbContextProvider;

    protected EfCoreRepository(IDbContextProvider<TDbContext> dbContextProvider)
    {
        _dbContextProvider = dbContextProvider;
    }

    protected async Task<DbSet<TEntity>> GetDbSetAsync()
    {
        return (await _dbContextProvider.GetDbContextAsync().ConfigureAwait(false)).Set<TEntity>();
    }

    // No entity here has details to include.
    protected async Task<IQueryable<TEntity>> WithDetailsAsync()
    {
        return await GetDbSetAsync().ConfigureAwait(false);
    }

    public async Task<TEntity> FindAsync(Expression<Func<TEntity, bool>> predicate, bool includeDetails = true, CancellationToken cancellationToken = default)
    {
        // Ignores includeDetails; ABP skips details when it is false.
        return await (await WithDetailsAsync().ConfigureAwait(false)).SingleOrDefaultAsync(predicate, GetCancellationToken(cancellationToken)).ConfigureAwait(false);
    }

    protected CancellationToken GetCancellationToken(CancellationToken preferredValue = default)
    {
        // Returns the token as given; ABP substitutes an ambient token for a default one.
        return preferredValue;
    }
}
