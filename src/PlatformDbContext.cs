/*
 * EF Core context exposing SysCode entries as the SysCodes set, from which EnsureCreated builds
 * their table.
 */
using IxvoLio.Abp.Platform.SysCodes;
using Microsoft.EntityFrameworkCore;
using Volo.Abp.EntityFrameworkCore;

namespace IxvoLio.Abp.Platform.EntityFrameworkCore;

public class PlatformDbContext : AbpDbContext<PlatformDbContext>
{
    public PlatformDbContext(DbContextOptions<PlatformDbContext> options)
        : base(options)
    {
    }

    public DbSet<SysCode> SysCodes { get; set; }
}
