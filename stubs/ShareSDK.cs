// Stand-in for the sharing SDK (cn.sharesdk.unity3d.ShareSDK): closing it is recorded.
namespace cn.sharesdk.unity3d
{
	public class ShareSDK
	{
		public static bool closed;

		public static void close()
		{
			closed = true;
		}
	}
}
