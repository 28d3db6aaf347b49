/*
 * Four sizes, S to XL, valued 0 to 3 in declaration order.
 */
namespace LANRENEX.Models {
	public enum Size {
		S,
		M,
		L,
		XL
	}
}
