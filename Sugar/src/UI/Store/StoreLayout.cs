/*
 * Builds the store's category tree from balancing data and art assets. The constructor runs three
 * steps in order. It first creates empty categories and subcategories, then files each buyable
 * asset under its named category or subcategory. Last, it sorts categories, subcategories and item
 * lists by their Order values. Items whose category or subcategory name has no match are dropped
 * without notice.
 */
using Sugar.Balancing;
using Sugar.WorldObjects.Items;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Sugar.UI.Store
{
    public class StoreLayout
    {
        public List<CategoryInfo> Categories { get; set; }

        public StoreLayout(IEnumerable<Category> balancingCategories, Dictionary<string, ArtAssetObject> artAssetObjectRepository)
        {
            // This is assigned before the filling step because AddItemsToCategoryStructure
            // searches the Categories property rather than its own parameter.
            Categories = GenerateCategoryStructure(balancingCategories);
            AddItemsToCategoryStructure(Categories, artAssetObjectRepository.Values);
            SortStoreLayout(Categories);
        }

        private List<CategoryInfo> GenerateCategoryStructure(IEnumerable<Category> balancingCategories)
        {
            var categories = new List<CategoryInfo>();

            foreach (var balCategory in balancingCategories)
            {
                var category = new CategoryInfo
                {
                    Name = balCategory.Name,
                    Order = balCategory.Order,
                    Subcategories = new List<SubcategoryInfo>(),
                    Items = new List<ArtAssetObject>()
                };

                foreach (var balSubcategory in balCategory.Subcategories)
                {
                    var subcategory = new SubcategoryInfo
                    {
                        Name = balSubcategory.Name,
                        Order = balSubcategory.Order,
                        Items = new List<ArtAssetObject>()
                    };

                    category.Subcategories.Add(subcategory);
                }

                categories.Add(category);
            }

            return categories;
        }

        private void AddItemsToCategoryStructure(IEnumerable<CategoryInfo> categories, IEnumerable<ArtAssetObject> items)
        {
            // Only assets marked Buyable ever appear in the store.
            var buyableItems = items.Where(x => x.Buyable);

            CategoryInfo category = null;
            SubcategoryInfo subcategory = null;

            foreach (var item in buyableItems)
            {
                // Matching is by exact name; if two categories share a name, Find returns the
                // first.
                category = Categories.Find(c => c.Name == item.Category);
                if (category == null)
                {
                    continue;
                }

                // A null or empty subcategory places the item directly on the category. A named
                // subcategory must match one under that same category, or the item is skipped.
                if (!string.IsNullOrEmpty(item.Subcategory))
                {
                    subcategory = category.Subcategories.Find(s => s.Name == item.Subcategory);
                    if (subcategory == null)
                    {
                        continue;
                    }

                    subcategory.Items.Add(item);
                }
                else
                {
                    category.Items.Add(item);
                }
            }
        }

        private void SortStoreLayout(IEnumerable<CategoryInfo> categories)
        {
            // Replaces Categories with a new sorted list; OrderBy is stable, so equal Order values
            // keep their balancing-data order.
            Categories = categories.OrderBy(c => c.Order).ToList();

            foreach (var category in Categories)
            {
                category.Subcategories = category.Subcategories.OrderBy(s => s.Order).ToList();
                category.Items = category.Items.OrderBy(item => item.Order).ToList();

                foreach (var subcategory in category.Subcategories)
                {
                    subcategory.Items = subcategory.Items.OrderBy(item => item.Order).ToList();
                }
            }
        }

        /// <summary>
        /// A mutable node of the layout: Items holds assets with no subcategory, and the
        /// subcategories hold the rest.
        /// </summary>
        public class CategoryInfo
        {
            public string Name { get; set; }
            public int Order { get; set; }
            public List<SubcategoryInfo> Subcategories { get; set; }
            public List<ArtAssetObject> Items { get; set; }
        }

        public class SubcategoryInfo
        {
            public string Name { get; set; }
            public int Order { get; set; }
            public List<ArtAssetObject> Items { get; set; }
        }
    }
}
