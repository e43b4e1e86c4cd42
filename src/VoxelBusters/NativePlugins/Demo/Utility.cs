/*
 * Captures a screenshot when the component starts and builds a path for that file under persistent
 * data.
 */
using System.IO;
using Newtonsoft.Json;
using UnityEngine;

namespace VoxelBusters.NativePlugins.Demo
{
	public class Utility : MonoBehaviour
	{
		void Start() {
			ScreenCapture.CaptureScreenshot("Screenshot.png");
		}

		public static string GetScreenshotPath() {
			return Path.Combine (Application.persistentDataPath, "Screenshot.png");
		}
	}
}
