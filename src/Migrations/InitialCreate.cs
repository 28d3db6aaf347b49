/*
 * First schema migration: Up creates the users table, keyed by a required Id of up to 128
 * characters and with a required Phone of up to 12; Down drops it.
 */
using System.Data.Entity.Migrations;

namespace LANRENEX.Migrations
{
  public sealed partial class InitialCreate : DbMigration
  {

    public override void Up()
    {
      // The SQLite generator strips the dbo. prefix, giving AspNetUsers, the table
      // IdentityDbContext maps users to.
      CreateTable("dbo.AspNetUsers", c => new
        {
          Id = c.String(nullable: false, maxLength: 128),
          FirstName = c.String(),
          LastName = c.String(),
          ChildName = c.String(),
          Province = c.String(),
          IsRulesAgree = c.Boolean(nullable: false),
          Phone = c.String(nullable: false, maxLength: 12),
          UserName = c.String(),
          Email = c.String(),
          PhoneNumber = c.String(),
          PasswordHash = c.String(),
          SecurityStamp = c.String(),
        })
        .PrimaryKey(t => t.Id);
    }
    
    public override void Down()
    {
      DropTable("dbo.AspNetUsers");
    }
  }
}
