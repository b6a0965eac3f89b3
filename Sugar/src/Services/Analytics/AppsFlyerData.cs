/*
 * Holds install attribution fields as plain strings, including numeric ones such as cost and
 * install time. It also offers a combined channel string and a short summary text.
 */
namespace Sugar.Services.Analytics
{
    public class AppsFlyerData
    {
        /// <summary>
        /// All 21 properties start as empty strings, so acquisitionChannel and ToString print
        /// blanks rather than nulls for fields that were never filled.
        /// </summary>
        public AppsFlyerData()
        {
            adgroup = "";
            adgroup_id = "";
            adset = "";
            adset_id = "";
            af_click_lookback = "";
            af_cpi = "";
            af_siteid = "";
            af_status = "";
            af_sub1 = "";
            af_sub2 = "";
            af_sub3 = "";
            af_sub4 = "";
            af_sub5 = "";
            agency = "";
            campaign = "";
            campaign_id = "";
            click_time = "";
            cost_cents_USD = "";
            install_time = "";
            iscache = "";
            media_source = "";
        }

        /// <summary>
        /// Joins source and campaign with a slash: media_source "x" and campaign "y" give "x/y",
        /// and the defaults give just "/".
        /// </summary>
        public string acquisitionChannel { get { return media_source + "/" + campaign; } }
        
        public string adgroup { get; set; }
        public string adgroup_id { get; set; }
        public string adset { get; set; }
        public string adset_id { get; set; }
        public string af_click_lookback { get; set; }
        public string af_cpi { get; set; }//cost per install
        public string af_siteid { get; set; }
        public string af_status { get; set; }
        public string af_sub1 { get; set; }
        public string af_sub2 { get; set; }
        public string af_sub3 { get; set; }
        public string af_sub4 { get; set; }
        public string af_sub5 { get; set; }
        public string agency { get; set; }
        public string campaign { get; set; }
        public string campaign_id { get; set; }
        public string click_time { get; set; }//num date
        public string cost_cents_USD { get; set; }
        public string install_time { get; set; }//num date
        public string iscache { get; set; }
        public string media_source { get; set; }
        
        public override string ToString()
        {
            // Only three fields appear, for example "(source: x, campaign: y, status: z)".
            return string.Format ("(source: {0}, campaign: {1}, status: {2})", media_source, campaign, af_status );
        }
    }
}
