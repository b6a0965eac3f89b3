/*
 * Maps item-bundle product ids to fixed lists of asset ids. IsItemBundle tests for a .i marker,
 * and GetItemList scans for the longer bundle markers in a fixed order, returning the first
 * matching array or an empty one. Each list entry becomes one granted object, so repeated ids
 * grant several copies. Every list holds one floor entry and one wall id listed twice.
 */
namespace Sugar.Services.IAPStore
{
    public static class ItemBundles
    {
        /// <summary>
        /// Matches .i anywhere in the id, the same marker that GetCurrencyType maps to ItemBundle.
        /// </summary>
        public static bool IsItemBundle(string iapId)
        {
            return iapId.Contains(".i");
        }

        /// <summary>
        /// Returns the shared static array itself, not a copy, so changing the result changes that
        /// bundle for every later purchase.
        /// </summary>
        public static string[] GetItemList(string iapId)
        {
            // An id with .i but none of the markers below gets this empty array.
            string[] itemList = new string[]{};
            if (iapId.Contains(".iroyalbedchamber"))
            {
                itemList = RoyalBedChamber;
            }
            else if (iapId.Contains(".ithroneroom"))
            {
                itemList = ThroneRoom;
            }
            else if (iapId.Contains(".ikitchen"))
            {
                itemList = Kitchen;
            }
            else if (iapId.Contains(".iroyalnursery"))
            {
                itemList = RoyalNursery;
            }
            else if (iapId.Contains(".iprincebedroom"))
            {
                itemList = PrinceBedroom;
            }
            else if (iapId.Contains(".iprincessbedroom"))
            {
                itemList = PrincessBedroom;
            }
            else if (iapId.Contains(".ibathroom"))
            {
                itemList = Bathroom;
            }
            else if (iapId.Contains(".ihallway"))
            {
                itemList = Hallway;
            }
            else if (iapId.Contains(".ilibrary"))
            {
                itemList = Library;
            }
            else if (iapId.Contains(".ibanquethall"))
            {
                itemList = BanquetHall;
            }
            else if (iapId.Contains(".idrawingroom"))
            {
                itemList = DrawingRoom;
            }
            return itemList;
        }

        /// <summary>
        /// Grants 29 objects, including four of item0451 and two each of wall0001, item0540 and
        /// item0111.
        /// </summary>
        public static string[] RoyalBedChamber =
        {
            "item0489",
            "item0387",
            "wall0001",
            "wall0001",
            "floor0007",
            "item0161",
            "item0162",
            "item0451",
            "item0451",
            "item0451",
            "item0451",
            "item0540",
            "item0540",
            "item0219",
            "item0065",
            "item0092",
            "item0249",
            "item0112",
            "item0571",
            "item0111",
            "item0111",
            "item0366",
            "item0171",
            "item0462",
            "item0470",
            "item0389",
            "item0505",
            "item0430",
            "item0432"
        };

        /// <summary>
        /// Grants 24 objects, including four of item0452 and two each of item0035, wall0004,
        /// item0015, item0017, item0625 and item0459.
        /// </summary>
        public static string[] ThroneRoom = 
        {
            "item0495",
            "item0035",
            "item0035",
            "floor0005",
            "wall0004",
            "wall0004",
            "item0441",
            "item0585",
            "item0590",
            "item0615",
            "item0015",
            "item0015",
            "item0017",
            "item0017",
            "item0452",
            "item0452",
            "item0452",
            "item0452",
            "item0342",
            "item0625",
            "item0625",
            "item0501",
            "item0459",
            "item0459"
        };

        /// <summary>
        /// Grants 24 objects; item0315, item0085, wall0034, item0450, item0444 and item0540 each
        /// appear twice.
        /// </summary>
        public static string[] Kitchen =
        {
            "item0492",
            "item0315",
            "item0315",
            "item0085",
            "item0085",
            "item0512",
            "item0165",
            "item0175",
            "item0361",
            "floor0013",
            "wall0034",
            "wall0034",
            "item0450",
            "item0450",
            "item0444",
            "item0444",
            "item0523",
            "item0524",
            "item0525",
            "item0526",
            "item0540",
            "item0540",
            "item0232",
            "item0360"
        };

        /// <summary>
        /// Grants 23 objects, including three of item0625 and two each of item0115, item0163,
        /// wall0030 and item0473.
        /// </summary>
        public static string[] RoyalNursery =
        {
            "item0115",
            "item0115",
            "item0163",
            "item0163",
            "wall0030",
            "wall0030",
            "floor0019",
            "item0492",
            "item0572",
            "item0473",
            "item0473",
            "item0129",
            "item0064",
            "item0253",
            "item0391",
            "item0194",
            "item0625",
            "item0625",
            "item0625",
            "item0374",
            "item0466",
            "item0505",
            "item0462"
        };

        /// <summary>
        /// Grants 21 objects; item0475, wall0023 and item0466 each appear twice.
        /// </summary>
        public static string[] PrinceBedroom =
        {
            "item0358",
            "item0141",
            "item0475",
            "item0475",
            "floor0013",
            "wall0023",
            "wall0023",
            "item0492",
            "item0572",
            "item0217",
            "item0366",
            "item0391",
            "item0249",
            "item0012",
            "item0072",
            "item0056",
            "item0004",
            "item0061",
            "item0466",
            "item0466",
            "item0496"
        };

        /// <summary>
        /// Grants 22 objects; item0479, wall0025 and item0434 each appear twice.
        /// </summary>
        public static string[] PrincessBedroom =
        {
            "item0359",
            "item0197",
            "item0479",
            "item0479",
            "floor0030",
            "wall0025",
            "wall0025",
            "item0492",
            "item0335",
            "item0228",
            "item0375",
            "item0390",
            "item0249",
            "item0118",
            "item0073",
            "item0056",
            "item0004",
            "item0088",
            "item0457",
            "item0434",
            "item0434",
            "item0428"
        };

        /// <summary>
        /// Grants 20 objects; wall0005, item0471 and item0296 each appear twice.
        /// </summary>
        public static string[] Bathroom =
        {
            "item0289",
            "item0253",
            "wall0005",
            "wall0005",
            "floor0007",
            "item0492",
            "item0287",
            "item0331",
            "item0471",
            "item0471",
            "item0064",
            "item0004",
            "item0296",
            "item0296",
            "item0391",
            "item0403",
            "item0499",
            "item0468",
            "item0464",
            "item0429"
        };

        /// <summary>
        /// The smallest list at 7 objects: two of wall0016, one floor0013 and four of item0479.
        /// </summary>
        public static string[] Hallway =
        {
            "wall0016",
            "wall0016",
            "floor0013",
            "item0479",
            "item0479",
            "item0479",
            "item0479"
        };

        /// <summary>
        /// Grants 30 objects, including four of item0027 and two each of eight other ids.
        /// </summary>
        public static string[] Library =
        {
            "item0213",
            "item0213",
            "item0204",
            "item0204",
            "item0052",
            "item0020",
            "item0194",
            "wall0003",
            "wall0003",
            "floor0007",
            "item0447",
            "item0447",
            "item0452",
            "item0452",
            "item0493",
            "item0540",
            "item0540",
            "item0085",
            "item0085",
            "item0027",
            "item0027",
            "item0027",
            "item0027",
            "item0134",
            "item0505",
            "item0434",
            "item0424",
            "item0203",
            "item0203",
            "item0481"
        };

        /// <summary>
        /// The largest list at 37 objects, with four each of item0008, item0020, item0448, item0536
        /// and item0525.
        /// </summary>
        public static string[] BanquetHall =
        {
            "item0098",
            "item0098",
            "item0099",
            "item0099",
            "item0008",
            "item0008",
            "item0008",
            "item0008",
            "item0020",
            "item0020",
            "item0020",
            "item0020",
            "wall0008",
            "wall0008",
            "floor0031",
            "item0448",
            "item0448",
            "item0448",
            "item0448",
            "item0590",
            "item0590",
            "item0441",
            "item0441",
            "item0572",
            "item0536",
            "item0536",
            "item0536",
            "item0536",
            "item0497",
            "item0461",
            "item0461",
            "item0466",
            "item0466",
            "item0525",
            "item0525",
            "item0525",
            "item0525"
        };

        /// <summary>
        /// Grants 17 objects, including four of item0451 and two each of item0134, item0030 and
        /// wall0007.
        /// </summary>
        public static string[] DrawingRoom =
        {
            "item0134",
            "item0134",
            "item0030",
            "item0030",
            "item0073",
            "wall0007",
            "wall0007",
            "floor0017",
            "item0495",
            "item0330",
            "item0505",
            "item0451",
            "item0451",
            "item0451",
            "item0451",
            "item0201",
            "item0093"
        };
    }
}
