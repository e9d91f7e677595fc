/*
 * Callback delivering script execution output as a byte array plus an NCMBException.
 */
namespace NCMB {
	public delegate void NCMBExecuteScriptCallback(byte[] data, NCMBException error);
}
