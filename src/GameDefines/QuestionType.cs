/*
 * Integer codes for the two question formats: FourSelect is 1 and Hearing is 2.
 */
namespace GameDefines {
	public static class QuestionType {
		public const int FourSelect = 1;
		public const int Hearing = 2;
	}
}
