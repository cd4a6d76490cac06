namespace GameHost
{
	static class FrameworkScenes
	{
		public static void BuildSceneMain() { }
		public static void BuildSceneLevel1() { }
	}
}
