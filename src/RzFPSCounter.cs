/*
 * Counts frames while the camera's ShowFps is on. Every updateInterval seconds of real time it
 * turns the count into one FPS sample, for example 30 frames over 0.6 s give 50. It keeps the mean
 * of all samples so far and the lowest sample seen.
 */
using UnityEngine;
using System.Collections.Generic;

public class RzFPSCounter : MonoBehaviour
{
	public float x_location;
	public float y_location;

	public float updateInterval = 0.5f;
	float lastInterval;
	float frames;
	float fps;
	float avreageFps;

	List<float> AvreageFpsList = new List<float>();

	float minFPS = 9999;

	void Start()
	{
		lastInterval = Time.realtimeSinceStartup;
		frames = 0;
	}
	void Update()
	{
		if (DorteVan.GameCamera.instance.ShowFps)
		{ 
			++frames;
			float timeNow = Time.realtimeSinceStartup;
			if (timeNow > lastInterval + updateInterval)
			{
				fps = frames / (timeNow - lastInterval);
				frames = 0;
				lastInterval = timeNow;

				AvreageFpsList.Add(fps);
				avreageFps = 0;
				for (int i = 0; i < AvreageFpsList.Count; i++)
				{
					avreageFps += AvreageFpsList[i];
				}
				avreageFps /= AvreageFpsList.Count;

				if (fps < minFPS)
				{
					minFPS = fps;
				}
			}
		}
		else
		{
			// Restarting the window while hidden keeps idle time out of the first sample after the
			// counter is switched on.
			lastInterval = Time.realtimeSinceStartup;
			frames = 0;
		}
	}




}
