using System.CodeDom.Compiler;
using System.Data.Entity.Migrations.Infrastructure;
using System.Resources;

namespace LANRENEX.Migrations
{
  [GeneratedCode("EntityFramework.Migrations", "6.4.4")]
  public sealed partial class InitialCreate : IMigrationMetadata
  {
    string IMigrationMetadata.Id => "201702110000000_InitialCreate";

    string IMigrationMetadata.Source => null;

    string IMigrationMetadata.Target => Resources.GetString("Target");

    private readonly ResourceManager Resources = new ResourceManager(typeof (InitialCreate));
  }
}
