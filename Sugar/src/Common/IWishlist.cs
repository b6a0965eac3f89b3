/*
 * Exposes the list of currently active wishes.
 */
using System.Collections.Generic;

namespace Sugar.Common {
	public interface IWishlist {
		List<IWish> ActiveWishes { get; }
	}
}
