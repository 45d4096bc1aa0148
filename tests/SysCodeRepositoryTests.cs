/*
 * Tests the repository against an in-memory SQLite tree with two roots, A (01) and B (02). A has
 * children S2 (0102) and S1 (0101), S1 has S11 (010101), and B has S1 (0201). xUnit builds a new
 * instance, and so a fresh database, for each test. Because S1 is a standard code under both
 * roots, the lookups by standard code show whether they stay within one parent or one top.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using IxvoLio.Abp.Platform.EntityFrameworkCore;
using IxvoLio.Abp.Platform.SysCodes;
using Microsoft.EntityFrameworkCore;
using Volo.Abp.EntityFrameworkCore;
using Xunit;

namespace IxvoLio.Abp.Platform.Tests;

public class SysCodeRepositoryTests
{
    private readonly PlatformDbContext _db;
    private readonly SysCodeRepository _repository;
    /// <summary>
    /// Kept so tests can pass their Ids and compare them with the entries returned.
    /// </summary>
    private readonly SysCode _a, _a1, _a2, _a11, _b1;

    public SysCodeRepositoryTests()
    {
        _db = new PlatformDbContext(new DbContextOptionsBuilder<PlatformDbContext>().UseSqlite("DataSource=:memory:").Options);
        // Opened before EnsureCreated so the in-memory database and its schema live as long as
        // this context.
        _db.Database.OpenConnection();
        _db.Database.EnsureCreated();
        _a = Add("01", "A", "A", null, 1);
        // B is created inline as the parent argument; its child reuses standard code S1, which A's
        // child also has.
        _b1 = Add("0201", "S1", "B", Add("02", "B", "B", null, 2), 1);
        // S2 is stored before S1, so a result of 0101 then 0102 shows an ordering rather than
        // insertion order.
        _a2 = Add("0102", "S2", "A", _a, 2);
        _a1 = Add("0101", "S1", "A", _a, 1);
        _a11 = Add("010101", "S11", "A", _a1, 1);
        _repository = new SysCodeRepository(new DbContextProvider<PlatformDbContext>(_db));
    }

    private SysCode Add(string code, string standardCode, string topStandardCode, SysCode parent, int sortIndex)
    {
        var entry = _db.Add(new SysCode { Code = code, StandardCode = standardCode, TopStandardCode = topStandardCode, ParentId = parent?.Id, SortIndex = sortIndex }).Entity;
        // Saved at once so the generated Id exists before a later child uses it as ParentId.
        _db.SaveChanges();
        return entry;
    }

    private static string Codes(List<SysCode> entries) => string.Join(" ", entries.Select(x => x.Code));

    [Fact]
    public async Task GetChildrenByParentId()
    {
        Assert.Equal("0101 0102", Codes(await _repository.GetChildrenAsync(_a.Id)));
        // The cast picks the long? overload; a bare null would be ambiguous with the string
        // overload.
        Assert.Equal("01 02", Codes(await _repository.GetChildrenAsync((long?)null)));
    }

    [Fact]
    public async Task GetChildrenByStandardCode()
    {
        // With standardCode left empty, the root A itself comes back, not its children.
        Assert.Equal("01", Codes(await _repository.GetChildrenAsync("A")));
        Assert.Equal("0101 0102", Codes(await _repository.GetChildrenAsync("A", "A")));
        // An unknown standard code within a known top gives null, not an empty list.
        Assert.Null(await _repository.GetChildrenAsync("A", "S9"));
    }

    [Fact]
    public async Task HasChildren()
    {
        Assert.True(await _repository.HasChildrenAsync(_a1.Id));
        Assert.False(await _repository.HasChildrenAsync(_a11.Id));
    }

    [Fact]
    public async Task GetMaxSortIndex()
    {
        Assert.Equal(2, await _repository.GetMaxSortIndexAsync(_a.Id));
        // A leaf has no children, so the maximum falls back to 0.
        Assert.Equal(0, await _repository.GetMaxSortIndexAsync(_a11.Id));
    }

    [Fact]
    public async Task GetAllChildrenWithParentCode()
    {
        // The whole subtree under 01, grandchild 010101 included, sorted so it follows its parent
        // 0101.
        Assert.Equal("0101 010101 0102", Codes(await _repository.GetAllChildrenWithParentCodeAsync("01", _a.Id)));
    }

    [Fact]
    public async Task GetByCode()
    {
        Assert.Equal(_a2, await _repository.GetByCodeAsync("0102"));
        Assert.Null(await _repository.GetByCodeAsync("09"));
    }

    [Fact]
    public async Task GetByStandardCode()
    {
        Assert.Equal(_a, await _repository.GetByStandardCodeAsync("A"));
        Assert.Equal(_a1, await _repository.GetByStandardCodeAsync("S1", _a.Id));
        // S1 exists under both roots; the top standard code B picks 0201.
        Assert.Equal(_b1, await _repository.GetByStandardCodeAsync("S1", "B"));
    }

    [Fact]
    public async Task ExistStandardCode()
    {
        Assert.True(await _repository.ExistStandardCodeAsync("S2", _a.Id));
        // Passing S2's own id leaves it out, so no other S2 remains under A.
        Assert.False(await _repository.ExistStandardCodeAsync("S2", _a.Id, _a2.Id));
    }
}
