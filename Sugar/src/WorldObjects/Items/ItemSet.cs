/*
 * Wraps a list of art asset objects; the list stays null until assigned.
 */
using System.Collections.Generic;

namespace Sugar.WorldObjects.Items
{
    public class ItemSet
    {
        public List<ArtAssetObject> Items { get; set; }
    }
}
