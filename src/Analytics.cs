/*
 * Declares an empty Analytics class in the WinPlugin namespace, without members.
 */
namespace WinPlugin {
	public class Analytics {
	}
} 
