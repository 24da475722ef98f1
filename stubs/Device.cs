// Stand-in for the phone's display, which these machines lack: it holds the rotation lock and the keep-screen-on request.
namespace WinPlugin {
	public static class Device {
		public enum Rotation { Free, Portrait, Landscape }
		public static Rotation RotationLock;
		public static bool KeepScreenOn;
	}
}
