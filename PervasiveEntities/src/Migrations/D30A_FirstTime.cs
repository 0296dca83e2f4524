/*
 * Data-only migration that zeroes C0054PosZusatz on every D30A row, then sets a fixed value for
 * products C296 and C297.
 */
namespace PervasiveEntities.Migrations
{
    using System.Data.Entity.Migrations;
    
    public partial class D30A_FirstTime : DbMigration
    {
        public override void Up()
        {
            Sql("UPDATE [dbo].[D30A] SET [C0054PosZusatz] = 0;", false);
            // Must run after the reset, which would otherwise overwrite these rows.
            Sql("UPDATE [dbo].[D30A] SET [C0054PosZusatz] = 20200401 WHERE [B0140ProduktNr] = 'C296' OR [B0140ProduktNr] = 'C297';", false);
        }

        public override void Down()
        {
        }
    }
}
