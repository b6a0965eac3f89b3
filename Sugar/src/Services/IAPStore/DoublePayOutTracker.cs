/*
 * Keeps a list of product ids whose purchase should pay double, loaded on construction from
 * PlayerPrefs under the given key. The saved form joins the ids with ';', so ["a","b"] becomes
 * "a;b" and splits back to the same list. An empty or missing value loads as an empty list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Sugar.Services.IAPStore
{
    using UnityEngine;

    public class DoublePayOutTracker
    {
        const char DELIMITER = ';';
        /// <summary>
        /// Shared by every instance and cleared at the start of each Serialize call.
        /// </summary>
        static StringBuilder sb = new StringBuilder();

        List<string> ids = new List<string>();
        string playerPrefKey;

        public DoublePayOutTracker(string playerPrefKey)
        {
            this.playerPrefKey = playerPrefKey;
            LoadFromPlayerPrefs();
        }
        
        /// <summary>
        /// Duplicates are kept and Remove drops only the first match, so an id added twice is still
        /// present after one Remove.
        /// </summary>
        public void Add(string id) { ids.Add(id); }
        public void Remove(string id) { ids.Remove(id); }
        public bool Contains(string id) { return ids.Contains(id); }

        void SaveToPlayerPrefs() 
        { 
            PlayerPrefs.SetString(playerPrefKey, Serialize(ids));
            PlayerPrefs.Save();
        }
        
        void LoadFromPlayerPrefs() 
        {
            if (PlayerPrefs.HasKey(playerPrefKey))
            {
                ids = Deserialize(PlayerPrefs.GetString(playerPrefKey));
            }
            else
            {
                ids = new List<string>();
            }
        }

        static string Serialize(List<string> ids)
        {
            sb.Remove(0, sb.Length);
            for (int i = 0; i < ids.Count; i++)
            {
                if (i > 0) { sb.Append(DELIMITER); }
                sb.Append(ids[i]);
            }
            return sb.ToString();
        }

        static List<string> Deserialize(string ids) 
        {
            if (string.IsNullOrEmpty(ids)) { return new List<string>(); }
            return ids.Split(DELIMITER).ToList();
        }
    }
}
