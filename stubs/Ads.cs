// Stand-in for the ad service that the host app links; the example wires AdClient to it.
using System;

namespace WinPlugin {
	public static class Ads {
		public static void Init() {
			AdClient.isAdclientInitialized = true;
			AdClient.isVideoReady = true;
		}

		public static void Show(Action<bool> onShowed) {
			var ready = AdClient.isVideoReady;
			AdClient.isVideoReady = false;
			onShowed(ready);
		}
	}
}
