// Stand-in for the Facebook SDK (Facebook.Unity): init calls back at once, and the app links are
// the link that the player was started with (--link URL), empty without one.
using System;

namespace Facebook.Unity
{
	public delegate void FacebookDelegate<T>(T result);
	
	public interface IAppLinkResult
	{
		string Url { get; }
		string TargetUrl { get; }
	}
	
	class AppLinkResult : IAppLinkResult
	{
		public string Url
		{
			get { return FB.startLink; }
		}
		
		public string TargetUrl
		{
			get { return string.Empty; }
		}
	}
	
	public static class FB
	{
		public static string startLink = string.Empty;
		
		public static void Init(Action onInitComplete)
		{
			onInitComplete();
		}
		
		public static void ActivateApp()
		{
		}
		
		public static void GetAppLink(FacebookDelegate<IAppLinkResult> callback)
		{
			callback(new AppLinkResult());
		}
		
		public static class Mobile
		{
			public static void FetchDeferredAppLinkData(FacebookDelegate<IAppLinkResult> callback)
			{
				callback(new AppLinkResult());
			}
		}
	}
}
