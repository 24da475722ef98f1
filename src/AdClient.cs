/*
 * Static ad state: delegates Init and showVideo plus four flags for initialization and video
 * status.
 */
using System;

namespace WinPlugin {
	public class AdClient {
		public delegate void ShowVideo (Action<bool> onShowed);
		
		public static Action Init;
		
		public static bool isAdclientInitialized = false;
		public static bool isVideoReady = false;
		public static bool isVideoLoading;
        public static bool isVideoWatching;

		public static ShowVideo showVideo;
	}
} 
