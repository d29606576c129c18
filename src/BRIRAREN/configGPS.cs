/*
 * Holds five compile-time achievement identifier strings in one static class, so callers can refer
 * to each one by its constant name.
 */
namespace BRIRAREN
{
	public static class configGPS
	{
		public const string achievement_tes1 = "YOUR_ACHIEVEMENT_ID_1";
		public const string achievement_tes2 = "YOUR_ACHIEVEMENT_ID_2";
		public const string achievement_tes3 = "YOUR_ACHIEVEMENT_ID_3";
		public const string achievement_tes4 = "YOUR_ACHIEVEMENT_ID_4";
		public const string achievement_tes5 = "YOUR_ACHIEVEMENT_ID_5";
	}
}
