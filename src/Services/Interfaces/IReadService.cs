using LANRENEX.Models;
using System.Collections.Generic;

namespace LANRENEX.Services.Interfaces {
	/// <summary>
	/// Read access for BaseModel entities: all of them, or one by integer id.
	/// </summary>
	public interface IReadService<T>
		where T : BaseModel {
		IList<T> GetAll();
		T Get( int id );
	}
}
