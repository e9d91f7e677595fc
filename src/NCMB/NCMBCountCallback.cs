/*
 * Callback delivering an integer count together with an NCMBException parameter.
 */
namespace NCMB {
	public delegate void NCMBCountCallback(int count, NCMBException error);
}
