// Stand-in for Volo.Abp.Ddd.Domain's IRepository<TEntity, TKey>: none of its members is called.
namespace Volo.Abp.Domain.Repositories;

public interface IRepository<TEntity, TKey>
{
}
