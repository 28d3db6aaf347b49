/*
 * Migration that drops DisplayName from dbo.AspNetUsers. Down re-adds it as a nullable string
 * column, which starts without the earlier values.
 */
using System;
using System.Data.Entity.Migrations;

namespace LANRENEX.Migrations
{
  public sealed partial class UserExtraFields2 : DbMigration
  {

    public override void Up()
    {
      DropColumn("dbo.AspNetUsers", "DisplayName");
    }
    
    public override void Down()
    {
      AddColumn("dbo.AspNetUsers", "DisplayName", c => c.String());
    }
  }
}
