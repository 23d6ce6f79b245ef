/*
 * Exercises statistics sessions against a LocalWeb server whose address is set before boot.
 * Pausing closes the analytics session and writes the session to one file under
 * persistentDataPath/statistics. Resuming reopens the session and posts the file to
 * /api/v1/sessionstatistics, deleting it once sent. FailedUploads sets that path's status code to
 * show that a 503 keeps the file while a 400 drops it. UploadsDone is the shared wait for posts to
 * arrive and the folder to empty.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using Flurry;
using Seltalio.Common;
using Seltalio.data;
using UnityEngine;
using Xunit;
using Statistics = Seltalio.data.StatisticsDataPoints.Statistics;

public class StatsTest
{
	const string MapFeature = "49806987-7efc-4a00-ad8a-02b9f809dd2d";

	[Fact]
	public void PausingKeepsTheSessionInAFileAndResumingUploadsIt()
	{
		Isolated.Run(typeof(StatsTest), nameof(Sessions));
	}

	static void Sessions()
	{
		using (LocalWeb web = new LocalWeb())
		{
			Config.webBaseAddress = web.address;
			Screens.BootIntoExplore(MapFeature);
			Assert.True(FlurryAgent.sessionOpen);
			// Gathers errors logged from these sources; the list must be empty at the end.
			List<string> errors = Screens.ErrorsFrom("Statistics", "Seltalio.Common.Backend");
			string folder = Path.Combine(Application.persistentDataPath, "statistics");

			// Counters count what the player does.
			UICamera.SimulateClick(GameObject.Find("MapButton"));
			EngineHost.Run(2);
			Assert.Equal(1, Statistics.RelicQuestEvent_Live.CountMapOpen);
			UICamera.SimulateClick(GameObject.Find("CloseButton"));
			// Set before the pause so the session event written then carries 30, as the second
			// upload shows.
			Hero.inventory.hardCurrency = 30;

			// Going to the background saves the session; coming back sends and deletes the file.
			EngineHost.SendApplicationPause(true);
			Assert.False(FlurryAgent.sessionOpen);
			// One pause yields exactly one file, whose text is later compared with the posted
			// body.
			string[] saved = Directory.GetFiles(folder);
			Assert.Single(saved);
			string session = File.ReadAllText(saved[0]);
			Assert.Contains("\"SessionId\"", session);
			EngineHost.SendApplicationPause(false);
			Assert.True(FlurryAgent.sessionOpen);
			Assert.True(UploadsDone(web, folder, 1));
			// The first post must be that file's exact content sent to the statistics path.
			Assert.Equal(new KeyValuePair<string, string>("/api/v1/sessionstatistics", session), web.posts.First());

			// The session event written at the pause goes out with the next file.
			EngineHost.SendApplicationPause(true);
			EngineHost.SendApplicationPause(false);
			Assert.True(UploadsDone(web, folder, 2));
			string second = web.posts.Last().Value;
			Assert.Contains("\"SessionEvent_Live\"", second);
			Assert.Contains("\"HardCurrencyAmount\": 30", second);
			Assert.Empty(errors);
		}
	}

	[Fact]
	public void AServerErrorKeepsTheSessionFileForLaterAndARejectedOneIsDropped()
	{
		Isolated.Run(typeof(StatsTest), nameof(FailedUploads));
	}

	static void FailedUploads()
	{
		using (LocalWeb web = new LocalWeb())
		{
			Config.webBaseAddress = web.address;
			Screens.BootIntoExplore();
			string folder = Path.Combine(Application.persistentDataPath, "statistics");

			web.Status("/api/v1/sessionstatistics", 503);
			EngineHost.SendApplicationPause(true);
			EngineHost.SendApplicationPause(false);
			// With 503 the file stays, so UploadsDone cannot be used; instead this waits for one
			// post and for sending to finish, then checks the file is still there.
			Assert.True(EngineHost.RunUntil(() => { Thread.Sleep(5); return web.posts.Count == 1 && !Seltalio.Common.Backend.Statistics.isSending; }, 600));
			Assert.Single(Directory.GetFiles(folder));

			// A request the server refuses as bad will never pass: the file is thrown away.
			web.Status("/api/v1/sessionstatistics", 400);
			EngineHost.SendApplicationPause(true);
			EngineHost.SendApplicationPause(false);
			// At least three posts in all: the one refused with 503, then with 400 the kept file
			// and the newly written one, after which the folder must be empty.
			Assert.True(UploadsDone(web, folder, 3));
		}
	}

	static bool UploadsDone(LocalWeb web, string folder, int count)
	{
		return EngineHost.RunUntil(() =>
		{
			// Sleeps 5 ms per frame so real time passes for the local server's replies; RunUntil
			// gives up after 600 frames and returns false.
			Thread.Sleep(5);
			return web.posts.Count >= count && Directory.GetFiles(folder).Length == 0;
		}, 600);
	}
}
