/*
 * Canvas for a store that remembers the last category and subcategory shown and can reset its
 * scroll positions.
 */
using UnityEngine;

namespace Sugar.UI.Store
{
    public interface IStoreCanvas : ICanvas
    {
        string LastCategoryName { get; set; }

        string LastSubcategoryName { get; set; }

        void ResetScrollPositions();
    }
}
