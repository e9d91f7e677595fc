/*
 * Copies Unity log messages into an on-screen text, keeping the 100 most recent. The log
 * subscription lasts only while the component is enabled. show loads the "Debug" scene additively
 * on top of the current one.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class DebugWindowAction : MonoBehaviour
{
	[SerializeField] private Text debugText;
    public List<string> DebugTextLine = new List<string>();

    public static void show() {
    		SceneManager.LoadScene("Debug", LoadSceneMode.Additive);
    }

    // Use this for initialization
    private void OnEnable()
    {
        Application.logMessageReceived += HLog;
    }

    private void OnDisable()
    {
        Application.logMessageReceived -= HLog;
    }

    private void HLog(string msg, string stacktrace, LogType type)
    {
        DebugTextLine.Add(msg);

        // One line is added per message and the oldest is dropped once the count exceeds 100, so
        // the list never holds more than 100.
        if (DebugTextLine.Count > 100)
            DebugTextLine.RemoveRange(0, 1);

        debugText.text = string.Join("\n", DebugTextLine.ToArray());
        
    }
}
