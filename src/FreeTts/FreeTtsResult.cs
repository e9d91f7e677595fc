/*
 * Two possible outcomes, Finish or Cancel; Finish is the default zero value.
 */
namespace FreeTts {
	public enum FreeTtsResult {
		Finish,
		Cancel
	}
}
