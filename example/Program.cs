/*
 * Seeds an in-memory SQLite database with a root SEX entry and its child M, then prints what the
 * repository finds for them.
 */
using System;
using IxvoLio.Abp.Platform.EntityFrameworkCore;
using IxvoLio.Abp.Platform.SysCodes;
using Microsoft.EntityFrameworkCore;
using Volo.Abp.EntityFrameworkCore;

var db = new PlatformDbContext(new DbContextOptionsBuilder<PlatformDbContext>().UseSqlite("DataSource=:memory:").Options);
// The connection is opened explicitly so the in-memory database and the schema EnsureCreated
// builds outlive each EF call.
db.Database.OpenConnection();
db.Database.EnsureCreated();
var top = db.Add(new SysCode { Code = "01", StandardCode = "SEX", TopStandardCode = "SEX" }).Entity;
// Saved first so top.Id is generated before the child refers to it.
db.SaveChanges();
db.Add(new SysCode { Code = "0101", StandardCode = "M", TopStandardCode = "SEX", ParentId = top.Id, SortIndex = 1 });
db.SaveChanges();

var repository = new SysCodeRepository(new DbContextProvider<PlatformDbContext>(db));
foreach (var child in await repository.GetChildrenAsync("SEX", "SEX")) Console.WriteLine($"child of SEX: {child.Code} {child.StandardCode}");
Console.WriteLine($"M exists under SEX: {await repository.ExistStandardCodeAsync("M", top.Id)}");
