// Stand-in for the engine's Android bridge (UnityEngine.AndroidJavaClass/AndroidJavaObject): the
// phone's activity and the ad SDK behind it. Calls are recorded for the host to show; no ad is served.
using System.Collections.Generic;

namespace UnityEngine
{
	public class AndroidJavaObject
	{
		public static List<string> calls = new List<string>();

		public void Call(string methodName, params object[] args)
		{
			calls.Add(methodName);
		}
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className)
		{
		}

		public T GetStatic<T>(string fieldName) where T : AndroidJavaObject, new()
		{
			return new T();
		}
	}
}
