using LANRENEX.Models;

namespace LANRENEX.Services.Interfaces {
	/// <summary>
	/// Write access for BaseModel entities: create, update, and delete by integer id.
	/// </summary>
	public interface IWriteService<T>
		where T : BaseModel {
		T Create( T model );

		T Update( T model );

		bool Delete( int id );
	}
}
