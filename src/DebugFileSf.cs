/*
 * Appends debug lines to DebugSf.txt under Application.dataPath and does nothing unless
 * Constants.DEBUG is set; SendMessageWithTime prefixes the local time.
 */
using System.IO;
using System;
using UnityEngine;

public class DebugFileSf {

	static readonly string FileName = "DebugSf.txt";
	static readonly string Fullpath = Path.Combine (Application.dataPath, FileName);

	public static void SendMessageWithTime(string info) {
		if (!Constants.DEBUG)	return;
		string time = DateTime.Now.ToString ("MM/dd/yyyy hh:mm:ss.fff");
		SendMessage (time + " " + info);
	}
	public static void SendMessage(string info) {
		if (!Constants.DEBUG)	return;
		if (!File.Exists (Fullpath)) {
			FileStream createFile = File.Create (Fullpath);
			createFile.Close ();
		}
		// Write failures are logged to the Unity console instead of propagating.
		try {
			StreamWriter outputFile = File.AppendText (Fullpath);
			outputFile.WriteLine (info);
			outputFile.Flush ();
			outputFile.Close ();
		} catch (Exception e) {
			Debug.Log (e.Message);
		}
	}
}
