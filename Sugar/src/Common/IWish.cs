namespace Sugar.Common {
	/// <summary>
	/// One wish of a wishlist; the code holds wishes only as list entries.
	/// </summary>
	public interface IWish {
	}
}
