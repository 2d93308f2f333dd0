// Plain stand-in for the Unity engine and the Android activity it reaches, with only what the
// game's scripts call. PlayerPrefs keeps one key=value line each in PlayerPrefs.txt, and the
// earlier Android version's saved values are read the same way from SharedPreferences.txt, both
// in the working directory.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
  public class MonoBehaviour {
    // As the engine sends a message: calls the named method, private ones too, on this component.
    public void SendMessage(string methodName, object value = null) {
      MethodInfo method = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
      method.Invoke(this, value == null ? null : new object[] { value });
    }
  }

  public static class Debug {
    public static bool isDebugBuild { get { return true; } }

    public static void Log(object message) {
      Console.WriteLine(message);
    }

    public static void LogWarning(object message) {
      Console.WriteLine(message);
    }
  }

  public static class Application {
    public static string bundleIdentifier { get { return "com.example.game"; } }
  }

  public static class PlayerPrefs {
    const string File = "PlayerPrefs.txt";

    internal static Dictionary<string, string> Read(string file) {
      if (!System.IO.File.Exists(file)) {
        return new Dictionary<string, string>();
      }
      return System.IO.File.ReadAllLines(file).Where(line => line.Contains('='))
        .ToDictionary(line => line.Substring(0, line.IndexOf('=')), line => line.Substring(line.IndexOf('=') + 1));
    }

    internal static int ReadInt(string file, string key) {
      string value;
      return Read(file).TryGetValue(key, out value) ? int.Parse(value) : 0;
    }

    static void Write(string key, string value) {
      Dictionary<string, string> prefs = Read(File);
      prefs[key] = value;
      System.IO.File.WriteAllLines(File, prefs.Select(pair => pair.Key + "=" + pair.Value));
    }

    public static bool HasKey(string key) {
      return Read(File).ContainsKey(key);
    }

    public static string GetString(string key) {
      string value;
      return Read(File).TryGetValue(key, out value) ? value : "";
    }

    public static void SetString(string key, string value) {
      Write(key, value);
    }

    public static int GetInt(string key) {
      return ReadInt(File, key);
    }

    public static void SetInt(string key, int value) {
      Write(key, value.ToString());
    }
  }

  public class AndroidJavaClass : AndroidJavaObject {
    public AndroidJavaClass(string className) {
    }

    public T GetStatic<T>(string fieldName) where T : AndroidJavaObject, new() {
      return new T();
    }
  }

  // The earlier version's activity: callGetPref answers its saved Level, getInt(key) the value
  // saved under key, 0 where nothing is saved.
  public class AndroidJavaObject {
    public T Call<T>(string methodName, params object[] args) {
      string key = methodName == "callGetPref" ? "Level" : (string)args[0];
      return (T)(object)PlayerPrefs.ReadInt("SharedPreferences.txt", key);
    }
  }
}
