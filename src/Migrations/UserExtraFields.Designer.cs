using System.CodeDom.Compiler;
using System.Data.Entity.Migrations;
using System.Data.Entity.Migrations.Infrastructure;
using System.Resources;

namespace LANRENEX.Migrations
{
  [GeneratedCode("EntityFramework.Migrations", "6.1.3-40302")]
  public sealed partial class UserExtraFields : IMigrationMetadata
  {

    string IMigrationMetadata.Id
    {
      get { return "201702111739304_User-ExtraFields"; }
    }

    string IMigrationMetadata.Source
    {
      get { return null; }
    }

    string IMigrationMetadata.Target
    {
      get { return Resources.GetString("Target"); }
    }

    private readonly ResourceManager Resources = new ResourceManager(typeof (UserExtraFields));
  }
}
