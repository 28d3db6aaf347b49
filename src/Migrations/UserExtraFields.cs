/*
 * Entity Framework migration on dbo.AspNetUsers. Up adds a nullable DisplayName string and drops
 * Phone, and Down restores Phone as required with at most 12 characters.
 */
using System;
using System.Data.Entity.Migrations;

namespace LANRENEX.Migrations
{
  public sealed partial class UserExtraFields : DbMigration
  {

    public override void Up()
    {
      AddColumn("dbo.AspNetUsers", "DisplayName", c => c.String());
      DropColumn("dbo.AspNetUsers", "Phone");
    }
    
    public override void Down()
    {
      AddColumn("dbo.AspNetUsers", "Phone", c => c.String(nullable: false, maxLength: 12));
      DropColumn("dbo.AspNetUsers", "DisplayName");
    }
  }
}
