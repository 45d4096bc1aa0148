// Stand-in for Volo.Abp.Ddd.Domain's Entity<TKey>: just its Id.
namespace Volo.Abp.Domain.Entities;

public abstract class Entity<TKey>
{
    public virtual TKey Id { get; protected set; }
}
