namespace Zendania.A58.WebApplication.Migrations
{
    using System;
    using System.CodeDom.Compiler;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    
    [GeneratedCode("EntityFramework.Migrations", "6.2.0-61023")]
    internal sealed partial class InitialCreate : DbMigration, IDbMigrationSeed<DatabaseContext>, IMigrationMetadata
    {
        public override void Up()
        {
            CreateTable(
                "dbo.User",
                c => new
                    {
                        GUID = c.Guid(nullable: false),
                        FmCode = c.String(nullable: false, maxLength: 4000),
                        B2CUserName = c.String(maxLength: 4000),
                        B2CUserId = c.String(maxLength: 4000),
                        B2CUserRole = c.Int(nullable: false),
                        Email = c.String(maxLength: 4000),
                        VorName = c.String(maxLength: 4000),
                        Nachname = c.String(maxLength: 4000),
                        Titel = c.String(maxLength: 4000),
                        Geschlecht = c.Int(nullable: false),
                        UserType = c.String(maxLength: 4000),
                        Position = c.String(maxLength: 4000),
                        Zimmer = c.String(maxLength: 4000),
                        Kostenstelleninhaber = c.Int(nullable: false),
                        Benutzereinstellung2010 = c.String(maxLength: 4000),
                        Benutzereinstellung2011 = c.String(maxLength: 4000),
                        UserPrivileg = c.Int(nullable: false),
                        FilenetUserGroup = c.String(maxLength: 4000),
                        MasterSchreibt = c.Boolean(nullable: false),
                        MasterData = c.Boolean(nullable: false),
                        Anwendung1 = c.Boolean(nullable: false),
                        Anwendung2 = c.Boolean(nullable: false),
                        Anwendung3 = c.Boolean(nullable: false),
                        Anwendung4 = c.Boolean(nullable: false),
                        Anwendung5 = c.Boolean(nullable: false),
                        Anwendung6 = c.Boolean(nullable: false),
                        Anwendung7 = c.Boolean(nullable: false),
                        Anwendung8 = c.Boolean(nullable: false),
                        Erfassungsdatum = c.DateTime(nullable: false),
                        Erfasser = c.String(nullable: false, maxLength: 4000),
                        Aenderungsdatum = c.DateTime(),
                        Aenderer = c.String(maxLength: 4000),
                        UserGroupID = c.Guid(),
                        ValidationDate = c.DateTime(),
                        PasswordHash = c.String(),
                        SecurityStamp = c.String(),
                    })
                .PrimaryKey(t => new
                    {
                        t.GUID
                    })
                .ForeignKey("dbo.GemeinsamGenutzteListen", t => t.UserGroupID)
                .Index(t => t.UserGroupID);
            
            CreateTable(
                "dbo.GemeinsamGenutzteListen",
                c => new
                    {
                        GUID = c.Guid(nullable: false),
                        FmCode = c.String(nullable: false, maxLength: 4000),
                        Erfassungsdatum = c.DateTime(nullable: false),
                        Erfasser = c.String(nullable: false, maxLength: 4000),
                        Aenderungsdatum = c.DateTime(),
                        Aenderer = c.String(maxLength: 4000),
                        Benutzergruppenname = c.String(maxLength: 4000),
                        Benutzergruppenleiter = c.String(maxLength: 4000),
                        Status = c.Int(nullable: false),
                    })
                .PrimaryKey(t => new
                    {
                        t.GUID
                    });
            
            CreateTable(
                "dbo.GemeinsamGenutzteListenUserRelations",
                c => new
                    {
                        GUID = c.Guid(nullable: false),
                        ListenBenutzergruppenGUID = c.Guid(nullable: false),
                        UserGUID = c.Guid(nullable: false),
                    })
                .PrimaryKey(t => new
                    {
                        t.GUID,
                        t.ListenBenutzergruppenGUID,
                        t.UserGUID
                    })
                .ForeignKey("dbo.GemeinsamGenutzteListen", t => t.ListenBenutzergruppenGUID, cascadeDelete: true)
                .ForeignKey("dbo.User", t => t.UserGUID, cascadeDelete: true)
                .Index(t => t.ListenBenutzergruppenGUID)
                .Index(t => t.UserGUID);
            
            CreateTable(
                "dbo.Kostenstelle",
                c => new
                    {
                        GUID = c.Guid(nullable: false),
                        Code = c.String(nullable: false, maxLength: 4000),
                        FmCode = c.String(nullable: false, maxLength: 4000),
                        Beschreibung = c.String(maxLength: 4000),
                        Erfassungsdatum = c.DateTime(nullable: false),
                        Erfasser = c.String(nullable: false, maxLength: 4000),
                        Aenderungsdatum = c.DateTime(),
                        Aenderer = c.String(maxLength: 4000),
                        Status = c.Int(nullable: false),
                    })
                .PrimaryKey(t => new
                    {
                        t.GUID
                    });
            
            CreateTable(
                "dbo.KostenstellenPool",
                c => new
                    {
                        GUID = c.Guid(nullable: false),
                        KostenstelleGUID_FK = c.Guid(nullable: false),
                        ParentGuid = c.Guid(),
                        UserGUID_FK = c.Guid(nullable: false),
                        ParentKostenstelleGUID_FK = c.Guid(),
                        Sortierung = c.Int(nullable: false),
                    })
                .PrimaryKey(t => new
                    {
                        t.GUID
                    })
                .ForeignKey("dbo.Kostenstelle", t => t.KostenstelleGUID_FK, cascadeDelete: true)
                .ForeignKey("dbo.KostenstellenPool", t => t.ParentKostenstelleGUID_FK)
                .ForeignKey("dbo.User", t => t.UserGUID_FK, cascadeDelete: true)
                .Index(t => t.KostenstelleGUID_FK)
                .Index(t => t.UserGUID_FK)
                .Index(t => t.ParentKostenstelleGUID_FK);
            
            CreateTable(
                "dbo.GemeinsamGenutzteListenItemSettings",
                c => new
                    {
                        GUID = c.Guid(nullable: false),
                        FmCode = c.String(nullable: false, maxLength: 4000),
                        ListenBenutzergruppenGUID = c.Guid(nullable: false),
                        Name = c.String(nullable: false, maxLength: 4000),
                        Value = c.String(nullable: false, maxLength: 4000),
                        DatumEintrag = c.DateTime(),
                        Erfassungsdatum = c.DateTime(nullable: false),
                        Erfasser = c.String(nullable: false, maxLength: 4000),
                        Aenderungsdatum = c.DateTime(),
                        Aenderer = c.String(maxLength: 4000),
                        GemeinsameListeGUID = c.Guid(),
                        GemeinsamGenutzteListen_GUID = c.Guid(),
                    })
                .PrimaryKey(t => new
                    {
                        t.GUID,
                        t.ListenBenutzergruppenGUID,
                        t.Name
                    })
                .ForeignKey("dbo.GemeinsamGenutzteListen", t => t.GemeinsamGenutzteListen_GUID)
                .Index(t => t.GemeinsamGenutzteListen_GUID);
            
        }
        
        public override void Down()
        {
            DropForeignKey("dbo.GemeinsamGenutzteListenItemSettings", "GemeinsamGenutzteListen_GUID", "dbo.GemeinsamGenutzteListen");
            DropForeignKey("dbo.User", "UserGroupID", "dbo.GemeinsamGenutzteListen");
            DropForeignKey("dbo.KostenstellenPool", "UserGUID_FK", "dbo.User");
            DropForeignKey("dbo.KostenstellenPool", "ParentKostenstelleGUID_FK", "dbo.KostenstellenPool");
            DropForeignKey("dbo.KostenstellenPool", "KostenstelleGUID_FK", "dbo.Kostenstelle");
            DropForeignKey("dbo.GemeinsamGenutzteListenUserRelations", "UserGUID", "dbo.User");
            DropForeignKey("dbo.GemeinsamGenutzteListenUserRelations", "ListenBenutzergruppenGUID", "dbo.GemeinsamGenutzteListen");
            DropIndex("dbo.GemeinsamGenutzteListenItemSettings", new[] { "GemeinsamGenutzteListen_GUID" });
            DropIndex("dbo.KostenstellenPool", new[] { "ParentKostenstelleGUID_FK" });
            DropIndex("dbo.KostenstellenPool", new[] { "UserGUID_FK" });
            DropIndex("dbo.KostenstellenPool", new[] { "KostenstelleGUID_FK" });
            DropIndex("dbo.GemeinsamGenutzteListenUserRelations", new[] { "UserGUID" });
            DropIndex("dbo.GemeinsamGenutzteListenUserRelations", new[] { "ListenBenutzergruppenGUID" });
            DropIndex("dbo.User", new[] { "UserGroupID" });
            DropTable("dbo.GemeinsamGenutzteListenItemSettings");
            DropTable("dbo.KostenstellenPool");
            DropTable("dbo.Kostenstelle");
            DropTable("dbo.GemeinsamGenutzteListenUserRelations");
            DropTable("dbo.GemeinsamGenutzteListen");
            DropTable("dbo.User");
        }
    }
}
