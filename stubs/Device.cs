// Stand-in for the phone's display: its rotation lock and its keep-screen-on request.
namespace WinPlugin {
	public static class Device {
		public enum Rotation { Free, Portrait, Landscape }
		public static Rotation RotationLock;
		public static bool KeepScreenOn;
	}
}
