namespace Zendania.A58.WebApplication.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    using Zendania.A58.WebApplication.Entities;
    using System.Linq;
    using System.Data;
    using System.Resources;
    using System.Reflection;
    using Microsoft.AspNet.Identity.EntityFramework;
    using Microsoft.AspNet.Identity;
    
    [System.CodeDom.Compiler.GeneratedCode("EntityFramework.Migrations", "6.2.0-61023")]
    public sealed class Dashboard : DbMigration, IDbMigrationSeed<DatabaseContext>, IMigrationMetadata
    {        
        private readonly global::System.Resources.ResourceManager Resources = new global::System.Resources.ResourceManager(typeof(Dashboard));

        string IMigrationMetadata.Id
        {
            get { return "202202100545445_Dashboard"; }
        }

        string IMigrationMetadata.Source
        {
            get { return null; }
        }

        string IMigrationMetadata.Target
        {
            get { return PervasiveEntities.Migrations.ModelSnapshot.Current<DatabaseContext>(); }
        }

        public override void Up()
        {
            CreateTable(
                "dbo.Dashboard",
                c => new
                    {
                        Id = c.Guid(nullable: false),
                        CompanyId = c.Guid(nullable: false),
                        Date = c.DateTime(nullable: false),
                        Inserted = c.DateTime(),
                    })
                .PrimaryKey(t => t.Id)
                .ForeignKey("dbo.Company", t => t.CompanyId, cascadeDelete: true)
                .Index(t => t.Id);
            
            CreateTable(
                "dbo.DashboardData",
                c => new
                    {
                        Id = c.Guid(nullable: false),
                        DashboardId = c.Guid(nullable: false),
                        Date = c.DateTime(nullable: false),
                        RunTime = c.DateTime(),
                        Enabled = c.Boolean(nullable: false),
                        Label = c.String(nullable: false, maxLength: 1),
                        Row = c.Int(nullable: false),
                        Column = c.Int(nullable: false),
                        RowSpan = c.Int(nullable: false),
                        ColumnSpan = c.Int(nullable: false),
                        MinHeightF = c.Decimal(nullable: false, precision: 18, scale: 2),
                        MinHeightM = c.Decimal(nullable: false, precision: 18, scale: 2),
                        MinHeightL = c.Decimal(nullable: false, precision: 18, scale: 2),
                        MinHeightXL = c.Decimal(nullable: false, precision: 18, scale: 2),
                        TabRef = c.String(maxLength: 60),
                        MaxHeightF = c.Decimal(nullable: false, precision: 18, scale: 2),
                        MaxHeightFClass = c.String(maxLength: 5),
                        MaxHeightM = c.Decimal(nullable: false, precision: 18, scale: 2),
                        MaxHeightMClass = c.String(maxLength: 5),
                        CssClass = c.String(maxLength: 60),
                        CssColumn = c.Int(nullable: false),
                        CssColumnFClass = c.String(maxLength: 12),
                        CssColumnMClass = c.String(maxLength: 12),
                        Name = c.String(maxLength: 60),
                        Title = c.String(maxLength: 45),
                        PartialView = c.Int(nullable: false),
                        TabId = c.Int(nullable: false),
                        Effect = c.String(maxLength: 30),
                        EffectDuration = c.Int(nullable: false),
                        Action = c.String(maxLength: 60),
                        RefreshableF = c.String(maxLength: 12),
                        RefreshableM = c.String(maxLength: 60),
                        ModelState = c.Int(nullable: false),
                        RefreshInterval = c.String(maxLength: 30),
                        RefreshNowRef = c.String(maxLength: 60),
                        BodyCssClass = c.String(maxLength: 200),
                        Tag = c.Int(nullable: false),
                        CustomParameters = c.String(maxLength: 30),
                    })
                .PrimaryKey(t => t.Id)
                .ForeignKey("dbo.Dashboard", t => t.DashboardId, cascadeDelete: true)
                .Index(t => t.DashboardId)
                .Index(t => t.Date, name: "Date_Index");
            
            CreateTable(
                "dbo.DashboardGroup",
                c => new
                    {
                        Id = c.Guid(nullable: false),
                        Index = c.Int(nullable: false),
                        Column = c.String(maxLength: 200),
                        Column2 = c.String(maxLength: 200),
                        Column3 = c.String(maxLength: 200),
                        Column4 = c.String(maxLength: 200),
                        Column5 = c.String(maxLength: 200),
                        Column6 = c.String(maxLength: 200),
                        Column7 = c.String(maxLength: 200),
                        Column8 = c.String(maxLength: 200),
                        Column9 = c.String(maxLength: 200),
                        Column10 = c.String(maxLength: 200),
                        DashboardDataId = c.Guid(nullable: false),
                    })
                .PrimaryKey(t => t.Id)
                .ForeignKey("dbo.DashboardData", t => t.DashboardDataId, cascadeDelete: true)
                .Index(t => t.DashboardDataId);
            
            AddColumn("dbo.Company", "DashboardId", c => c.Guid());
            AddColumn("dbo.AspNetUsers", "DashboardDesigner", c => c.Boolean(nullable: false, defaultValue: false));
            AlterStoredProcedure(
                "dbo.GetCashBookMemoryUsage",
                p => new
                    {
                        ModifiedUser = p.String(maxLength: 36),
                    },
                body:
                   @"DECLARE @GetUsedMemory as Int = 0;
                    DECLARE @Entries as Int = 0;
                    DECLARE @Bucket as Int = 0;
                    SELECT @GetUsedMemory = GetUsedMemory, @Entries = Entries, @Bucket = Bucket FROM GetCashBookMemoryUsage(@ModifiedUser)
                    SELECT @GetUsedMemory as GetUsedMemory, @Entries as Entries, @Bucket as Bucket");

            AlterStoredProcedure(
                "dbo.GetDocumentMemoryUsage",
                p => new
                    {
                        ModifiedUser = p.String(maxLength: 36),
                    },
                body:
                   @"DECLARE @GetUsedMemory as Int = 0;
                    DECLARE @Entries as Int = 0;
                    DECLARE @Bucket as Int = 0;
                    SELECT @GetUsedMemory = GetUsedMemory, @Entries = Entries, @Bucket = Bucket FROM GetDocumentMemoryUsage(@ModifiedUser)
                    SELECT @GetUsedMemory as GetUsedMemory, @Entries as Entries, @Bucket as Bucket");

            CreateStoredProcedure(
                "dbo.GetDashboardMemoryUsage",
                p => new
                    {
                        ModifiedUser = p.String(maxLength: 36),
                    },
                body:
                   @"DECLARE @GetUsedMemory as Int = 0;
                    DECLARE @Entries as Int = 0;
                    DECLARE @Bucket as Int = 0;
                    SELECT @GetUsedMemory = GetUsedMemory, @Entries = Entries, @Bucket = Bucket FROM GetDashboardMemoryUsage(@ModifiedUser)
                    SELECT @GetUsedMemory as GetUsedMemory, @Entries as Entries, @Bucket as Bucket");
        }
        
        public override void Down()
        {
            DropForeignKey("dbo.Dashboard", "CompanyId", "dbo.Company");
            DropForeignKey("dbo.DashboardData", "DashboardId", "dbo.Dashboard");
            DropForeignKey("dbo.DashboardGroup", "DashboardDataId", "dbo.DashboardData");
            DropIndex("dbo.DashboardGroup", new[] { "DashboardDataId" });
            DropIndex("dbo.DashboardData", "Date_Index");
            DropIndex("dbo.DashboardData", new[] { "DashboardId" });
            DropIndex("dbo.Dashboard", new[] { "Id" });
            DropColumn("dbo.Company", "DashboardId");
            DropColumn("dbo.AspNetUsers", "DashboardDesigner");
            DropTable("dbo.DashboardGroup");
            DropTable("dbo.DashboardData");
            DropTable("dbo.Dashboard");
            DropStoredProcedure("dbo.GetDashboardMemoryUsage");
        }

        [ChangeTracking(false)]
        public void Seed(DatabaseContext context)
        {
            var module = context.Modules.FirstOrDefault(m => m.Label == "Dashboard");
            if (module == null)
            {
                module = new Entities.Module
                {
                    Label = "Dashboard",
                    Description = WebApplication.Module.Dashboard.GetDescription()
                };
                context.Modules.Add(module);
                var functions = context.Functions.Where(f => f.Label == "Read" || f.Label == "Update").ToList();
                foreach (var f in functions)
                {
                    var moduleFunction = new ModuleFunction
                    {
                        ModuleId = module.Id,
                        FunctionId = f.Id,
                        Description = f.Description
                    };
                    context.ModuleFunctions.Add(moduleFunction);
                    foreach (var org in context.Organizations.ToList())
                    {
                        module.Organizations.Add(org);
                    }
                    foreach (var role in context.Roles.Where(r => r.Type != RoleType.None).ToList())
                    {
                        role.ModuleFunctions.Add(new Roles_ModuleFunctions { RoleId = role.Id, ModuleFunctionId = moduleFunction.Id, Permitted = true });
                    }
                }
                context.SaveChanges(false);
            }

            using (var roleStore = new RoleStore<IdentityRole>(context))
            {
                using (var roleManager = new RoleManager<IdentityRole>(roleStore))
                {
                    if (roleManager.FindByName("DashboardDesigner") == null)
                    {
                        var role = new IdentityRole("DashboardDesigner");
                        roleManager.Create(role);
                    }
                }
            }
            context.SaveChanges(false);
        }
    }
}
