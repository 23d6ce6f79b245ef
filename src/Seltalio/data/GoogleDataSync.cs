/*
 * Starts spreadsheet syncs and hands each sheet's tab-separated text to an importer. Each public
 * method passes a display name, document key, sheet id and import callback to Sync. Inside the
 * Unity editor Sync returns at once; otherwise it runs the SyncInternal coroutine. The callbacks
 * either wrap the text in a StatisticsDataPointsSheet or BalanceSheet and call Import, or pass it
 * to CombatManager.ImportCombatDataFromTSV.
 */
namespace Seltalio.data
{
	using UnityEngine;
	using Seltalio.Controllers;

	/// <summary>
	/// Class used for synchronising data from Google spreadsheets.
	/// </summary>
	public static partial class GoogleDataSync
	{
        private static int _syncCount;

        /// <summary>
        /// Format pattern that takes the document key as {0} and the sheet id as {1}, and asks for
        /// a tab-separated export.
        /// </summary>
        private const string BASE_URL = "https://docs.google.com/feeds/download/spreadsheets/Export?key={0}&gid={1}&exportFormat=tsv";

        private const string STATISTICS_DATA_POINTS_KEY = "YOUR_STATISTICS_DATA_POINTS_SPREADSHEET_KEY";

        private const string BALANCESHEET_KEY = "YOUR_BALANCESHEET_SPREADSHEET_KEY";
        private const string BALANCESHEET_GID = "245784918";


        private const string COMBATDATA_KEY = "YOUR_COMBATDATA_SPREADSHEET_KEY";

		
		static float _progress		= 0f;
		static float _totalAmountOfSyncs 	= 1f;
		static string _info				= string.Empty;
		
		static void Sync( string name, string docKey, string sheetGid, System.Action<string> importAction )
		{
			// Unity editor will not handle sync
			if(Application.isEditor)
			{
				return;
			}

			// A static class has no MonoBehaviour to start a coroutine from, so the coroutine runs
			// on the StaticUpdater singleton.
			Seltalio.Common.Utility.StaticUpdater.instance.StartCoroutine( SyncInternal( name, docKey, sheetGid, importAction ) );
		}
		
		
		public static void SyncStatisticsDataPoints()
		{
			_info = "Syncing statistics data points";

			// Appending string.Empty to the int 0 gives the sheet id "0", the same id SyncCombat
			// passes.
			Sync( "statistics data points", STATISTICS_DATA_POINTS_KEY, 0 + string.Empty,
                new System.Action<string>((tsv) =>
                {
                    var importAction = new StatisticsDataPointsSheet(tsv);
                    importAction.Import();
                }) );
		}

        public static void SyncCombat()
        {

            Sync("combat", COMBATDATA_KEY, "0",
                new System.Action<string>((tsv) =>
                {
                    CombatManager.ImportCombatDataFromTSV(tsv);
                }));
        }
		
		public static void SyncBalanceSheet()
		{
			_info = "Syncing balancesheet data";

			Sync( "balance sheet", BALANCESHEET_KEY, BALANCESHEET_GID,
                new System.Action<string>((tsv) =>
                {
                    var importAction = new BalanceSheet(tsv);
                    importAction.Import();
                }) );
		}
		
	}
}
