/*
 * A code tree node whose ParentId names its parent entry, left null for roots.
 */
using Volo.Abp.Domain.Entities;

namespace IxvoLio.Abp.Platform.SysCodes;

public class SysCode : Entity<long>
{
    public long? ParentId { get; set; }

    public int SortIndex { get; set; }

    public string Code { get; set; }

    public string StandardCode { get; set; }

    public string TopStandardCode { get; set; }
}
