/*
 * Defines one enumeration with four members and no behavior.
 */
namespace ZalriTra.Kamui.Sayaka.Models {
	/// <summary>
	/// Members get values 0 through 3 in the order listed, so an unset field holds FS.
	/// </summary>
	public enum ConstraintType { FS, FF, SF, SS }

}
