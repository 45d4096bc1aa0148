// Stand-in for Volo.Abp.EntityFrameworkCore's AbpDbContext<TDbContext>: a plain EF Core DbContext.
using Microsoft.EntityFrameworkCore;

namespace Volo.Abp.EntityFrameworkCore;

public abstract class AbpDbContext<TDbContext> : DbContext
    where TDbContext : DbContext
{
    protected AbpDbContext(DbContextOptions<TDbContext> options)
        : base(options)
    {
    }
}
