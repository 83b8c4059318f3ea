// Stand-in for the standard assets' cross-platform input: the touch controls' axes. There is no
// touch screen here, so every touch axis reads zero.
namespace UnityStandardAssets.CrossPlatformInput
{
	public static class CrossPlatformInputManager
	{
		public static float GetAxis (string name) { return 0; }
	}
}
