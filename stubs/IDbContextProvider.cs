// Stand-in for Volo.Abp.EntityFrameworkCore's IDbContextProvider, and a provider of a given DbContext.
using System.Threading.Tasks;
using Microsoft.EntityFrameworkCore;

namespace Volo.Abp.EntityFrameworkCore;

public interface IDbContextProvider<TDbContext>
    where TDbContext : DbContext
{
    Task<TDbContext> GetDbContextAsync();
}

public class DbContextProvider<TDbContext> : IDbContextProvider<TDbContext>
    where TDbContext : DbContext
{
    private readonly TDbContext _dbContext;

    public DbContextProvider(TDbContext dbContext)
    {
        _dbContext = dbContext;
    }

    public Task<TDbContext> GetDbContextAsync()
    {
        // Gives the stored context; ABP resolves it per unit of work.
        return Task.FromResult(_dbContext);
    }
}
