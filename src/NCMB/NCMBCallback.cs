/*
 * Completion callback carrying only an NCMBException, for operations that deliver no data.
 */
namespace NCMB {
	public delegate void NCMBCallback(NCMBException error);
}
