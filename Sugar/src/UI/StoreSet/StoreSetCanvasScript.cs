/*
 * Builds a canvas that lists every buyable art asset belonging to the same set as a chosen item.
 * Create instantiates the prefab and registers it with the base canvas at the given layer and
 * sorting order, after which LoadSet writes the header and passes the filtered items to the list
 * script for display.
 */
using System.Collections.Generic;
using System.Linq;
using Sugar.Common;
using Sugar.WorldObjects.Items;
using UnityEngine;
using UnityEngine.UI;


namespace Sugar.UI.StoreSet {
	public class StoreSetCanvasScript : BaseCanvas {

	public TextWrapper Header;
	public  StoreSetListScript StoreSetListScript;

	public StoreSetWindowScript StoreSetCanvasWindow {
		get { return Window as StoreSetWindowScript; }
		}

	public static StoreSetCanvasScript Create( string layer, int sortingOrder ) {
		var prefab = Instantiate( Resources.Load( "UI/StoreSets/Prefabs/StoreSetCanvas" ) ) as GameObject;
		var component = prefab.GetComponent<StoreSetCanvasScript>();
		Initialize( component, layer, sortingOrder );
		return component;
		}

	public void LoadSet( ArtAssetObject sourceItem ) {
		Header.text = string.Format( "{0} Set", sourceItem.Set );
		// The result includes the source item itself whenever it is buyable, since it matches its
		// own set.
		var items = GetSetItems( sourceItem );
		StoreSetListScript.LoadItems( items );
		}

	private List<ArtAssetObject> GetSetItems( ArtAssetObject sourceItem ) {

		var filteredItems = new List<ArtAssetObject>();
		foreach ( var item in Application.SystemServices.Repositories.ArtAssetObjectRepository.Values.Where( i => i.Buyable && i.Set == sourceItem.Set ) ) {
			// The Where clause already requires a matching set, so this check only drops items
			// with a null or empty set; a source item with no set therefore always yields an empty
			// list.
			if ( string.IsNullOrEmpty( item.Set ) || item.Set != sourceItem.Set )
				continue;
			filteredItems.Add( item );
			}
		return filteredItems;
		}
	}
}
