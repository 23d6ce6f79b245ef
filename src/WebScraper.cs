using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Every request here blocks the calling thread until the download finishes or TIMEOUT passes.
/// </summary>
public class WebScraper
{
	//timeout after 10 seconds
	const float TIMEOUT = 10;
	//all the queries will be appended to this, the generation ends up similar to googling a device: "gsmarena.com <devicemodel>"
	const string GSMARENA_SEARCH_PREFIX = "http://www.gsmarena.com/results.php3?sQuickSearch=yes&sName=";
	const string PASSMARK_CPU = "http://www.androidbenchmark.net/cpumark_chart.html";
	const string PASSMARK_GPU = "http://www.androidbenchmark.net/g3dmark_chart.html";

	//opens a web connection
	static void GetDeviceSpecs()
	{
		// Records are passed by ref, so the filled specs are written into the table's own array.
		DeviceRecord[] records = PerformanceTable.GetInstance().deviceRecords;
		
		//for every device that needs specs
		for(int i = 0; i < records.Length; i++)
		{
			GsmarenaSpecs(ref records[i]);
		}

		PerformanceTable.Save();
	}

	//opens a web connection
	static void PassmarkScores()
	{
		WWW www = null;
		
		LoadLink(ref www, PASSMARK_CPU);
		
		//this will only happen if something goes wrong
		if (!www.isDone) { TimeoutMessage(); return; }
		
		List<string> cpuDevices = new List<string>(0);
		List<int> cpuScores = new List<int>(0);
		
		//take the string and fill the lists with parsed names and scores
		ParsePassmark(www, ref cpuDevices, ref cpuScores);

		//dispose the previous www
		www.Dispose();
		www = null;
		
		LoadLink(ref www, PASSMARK_GPU);
		
		//this will only happen if something goes wrong
		if (!www.isDone) { TimeoutMessage(); return; }
		
		List<string> gpuDevices = new List<string>(0);
		List<int> gpuScores = new List<int>(0);
		
		//take the string and fill the lists with parsed names and scores
		ParsePassmark(www, ref gpuDevices, ref gpuScores);
		
		www.Dispose();
		
		// Keyed by device name, so a device listed in both charts ends up as one record holding
		// both scores.
		Dictionary<string, DeviceRecord> aDeviceTable = new Dictionary<string, DeviceRecord>(0);

		for(int i = 0; i < cpuDevices.Count; i++)
		{
			DeviceRecord record = null;
			
			if (aDeviceTable.ContainsKey(cpuDevices[i]))
			{
				record = aDeviceTable[cpuDevices[i]];
			}
			else
			{
				record = new DeviceRecord();
				record.deviceModel = cpuDevices[i];
				aDeviceTable.Add(cpuDevices[i], record);
			}
			
			// ParsePassmark adds one name and one score per entry, so index i pairs each name with
			// its score.
			record.cpuScore = cpuScores[i];
			aDeviceTable[cpuDevices[i]] = record;
		}
		
		for(int i = 0; i < gpuDevices.Count; i++)
		{
			DeviceRecord record = null;
			
			if (aDeviceTable.ContainsKey(gpuDevices[i]))
			{
				record = aDeviceTable[gpuDevices[i]];
			}
			else
			{
				record = new DeviceRecord();
				record.deviceModel = gpuDevices[i];
				aDeviceTable.Add(gpuDevices[i], record);
			}
			
			record.gpuScore = gpuScores[i];
			aDeviceTable[gpuDevices[i]] = record;
		}
		
		// Dictionary enumeration order is not defined, so the order of records in the table is not
		// fixed.
		DeviceRecord[] recordArray = new DeviceRecord[aDeviceTable.Count];

		int index = 0;
		foreach(KeyValuePair<string, DeviceRecord> each in aDeviceTable)
		{
			recordArray[index] = each.Value;
			index++;
		}

	    PerformanceTable.GetInstance().deviceRecords = recordArray;
		
		PerformanceTable.Save();
	}

	//assign all the gsmarena fill values to a DeviceRecord
	static void GsmarenaSpecs(ref DeviceRecord record)
	{
		//ignore empty strings
		if (string.IsNullOrEmpty(record.deviceModel))	return;
		
		WWW www = null;

		string url = GSMARENA_SEARCH_PREFIX + record.deviceModel.Replace(" ", "+");

		if (url.Contains("7+2013"))
		{
			url = url.Replace("7+2013", "7+(2013)");
		}


		
		LoadLink(ref www, url);

		//this will only happen if something goes wrong
		if (!www.isDone) { TimeoutMessage(); return; }

		//if the search yielded nothing, abort
		if (IsNotFound(www))	{ return; }
		
		//if the string of the search is showing the search page and not the specs page
		if (IsSearchPage(www))
		{	
			//parse the string for the link to the specs page
			url = ParseGsmarenaSearchPage(www); 
			//open a new connection
			LoadLink(ref www, url);
			//this will only happen if something goes wrong
			if (!www.isDone) { TimeoutMessage(); return; }
		}

		//give it the string from the specs page, and let it fill aDevice with the appropriate strings
		ParseGsmarenaSpecsPage(www, ref record);
		www.Dispose();

		

	}

	/// <summary>
	/// Reads one name and one score for each "?phone=" link after the "Mark Rating" heading. An
	/// unparsable score is stored as -1, which keeps both lists the same length.
	/// </summary>
	static void ParsePassmark(WWW www, ref List<string> deviceName, ref List<int> deviceScore)
	{
		int startIndex = 0;
		string data = www.text;
		
		startIndex = data.IndexOf("Mark Rating");
		data = data.Substring(startIndex);
		string line = string.Empty;
		int score = 0;
		int rangeLimit = 0;
		while (true)
		{
			rangeLimit++;
            // Each Substring copies the rest of the page, so a collection is forced after every 50
            // entries.
            if (rangeLimit > 50)
			{
				rangeLimit = 0;
				GC.Collect();
			}
			
            startIndex = data.IndexOf("?phone=");
			
			//if theres no index, we are done
			if (startIndex == -1)
			{
				break;	
			}
			
			//remove the heading till where that index is
			data = data.Substring(startIndex + 7);
			//find the closing
			startIndex = data.IndexOf(">");
			//cut the line off there, this should have the name
			line = data.Substring(0, startIndex - 1);

			//clean off the name
			startIndex = line.IndexOf("%");
			if (startIndex > 0)
			{
				if (line.ToLower().Contains("various"))
				{
					line = line.Substring(0, startIndex - 1);
				}
				else
				{
					// Skips a three-character percent escape such as "%20".
					line = line.Substring(startIndex + 3);
					if (line.Length > 3)
					{
						line = line.Substring(0, line.Length - 3);
					}
				}
			}
			 
			
			//add the line to the devicename list
			if (line.Contains("DOCTYPE"))
			{
				break;
			}

			deviceName.Add(line);

			//clean off the score
			startIndex = data.IndexOf("></span>");
			// 8 is the length of "></span>".
			data = data.Substring(startIndex + 8);
			startIndex = data.IndexOf("<");
			line = data.Substring(0, startIndex - 1);

			// Removes thousands separators, so "1,234" parses as 1234.
			line = line.Replace(",", string.Empty);

			if (int.TryParse(line, out score))
			{
				//add the score
				deviceScore.Add(score);
			}
			else
			{
				deviceScore.Add(-1);
			}
		}

		ClearProgressbar();
	}

	static void SetProgressBar(string info)
	{
	}

	static void ClearProgressbar()
	{
	}
	
	static void ParseGsmarenaSpecsPage(WWW www, ref DeviceRecord record)
	{
		//take control of the string
		string data = www.text;
		int startIndex = 0, offset = 0;
		string line = string.Empty;

		//find first ">CPU<" in the string
		startIndex = data.IndexOf(">CPU<");

		//if it was found
		if (data.Length > startIndex && startIndex > 0)
		{
			//load our new string on the text starting from that point
			data = data.Substring(startIndex);
		}

		//place a new index on the same string
		//get 12 more characters from after "class="
		startIndex = data.IndexOf("class=");

		//if the new string is long enough
		if (data.Length > startIndex + 12 && startIndex > 0)
		{
			//start the string 12 characters later than the last index
			data = data.Substring(startIndex + 12);
		}
		//place a new index on the same string
		offset = data.IndexOf("</td>");

		//if the new string is long enough
		if (data.Length > offset && offset > 0)
		{
			//take out the new string from the begining of the string to the index
			line = data.Substring(0, offset);
			//replace html breaks with unity comptabile breaks
			line = line.Replace("<br>", "\n");
			//assign this string to the device
			record.cpuModel = line;
		}
		
		
		
		// Searches from where the CPU cell ended, so the GPU header must follow the CPU header on
		// the page.
		startIndex = data.IndexOf(">GPU<");
		
		if (data.Length > startIndex && startIndex > 0)
		{
			data = data.Substring(startIndex);
		}
		startIndex = data.IndexOf("class=");
		
		if (data.Length > startIndex + 12 && startIndex > 0)
		{
			data = data.Substring(startIndex + 12);
		}
		offset = data.IndexOf("</td>");

		//if the new string is long enough
		if (data.Length > offset && offset > 0)
		{
			//take out the new string from the begining of the string to the index
			line = data.Substring(0, offset);
			//replace html breaks with unity comptabile breaks
			line = line.Replace("<br>", "\n");
			//assign this string to the device
			record.gpuModel = line;
		}
		
	}

	//take a string and return the relative link to a properly searched gsmarena spec list page 
	static string ParseGsmarenaSearchPage(WWW www)
	{
		string data = www.text;
		int startIndex = 0, endIndex = 0;
		
		startIndex = data.IndexOf("</header>", StringComparison.Ordinal);
		data = data.Substring(startIndex);
		
		startIndex = data.IndexOf("<li>", StringComparison.Ordinal);
		endIndex = data.IndexOf("</li>", StringComparison.Ordinal);
		
		if (endIndex - startIndex > 0 && startIndex > 0)
		{
			data = data.Substring(startIndex, endIndex - startIndex);
			// 9 is the length of "<a href=" plus the opening quote.
			startIndex = data.IndexOf("<a href=") + 9;
			data = data.Substring(startIndex);
			startIndex = 0;
			endIndex = data.IndexOf(">") - 1;
			data = data.Substring(startIndex, endIndex);
		}

		// The relative link is joined to the host without a scheme.
		return string.Format("www.gsmarena.com/{0}", data);
	}

	
	static bool IsNotFound(WWW www)
	{
		return www.text.Contains("No phones found");
	}

	//a valid search string link doesnt have the string "CPU"
	static bool IsSearchPage(WWW www)
	{
		// Spec pages contain a ">CPU<" table header and search result pages do not.
		return !www.text.Contains(">CPU<");
	}
	

	//assigns items to a www container
	static void LoadLink(ref WWW www, string url)
	{
		if (www != null)
		{
			www.Dispose();
		}
		
		// Uses real time, so the deadline still passes while Time.timeScale is zero.
		float timeoutCounter = Time.realtimeSinceStartup + TIMEOUT;
		www = new WWW(url);

		// Busy-waits. The caller checks isDone afterwards to tell a timeout from a finished
		// download.
		do
		{
			
		}while(!www.isDone && Time.realtimeSinceStartup < timeoutCounter);
	}
	
	//a simple message if something timesout
	static void TimeoutMessage()
	{
		Debug.LogError("WWW Timeout");
	}
}
