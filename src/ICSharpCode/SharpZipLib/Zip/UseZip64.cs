/*
 * Three settings, Off, On and Dynamic, for use of Zip64 extensions.
 */
namespace ICSharpCode.SharpZipLib.Zip
{
	public enum UseZip64
	{
		
		Off,
		On,
		Dynamic
	}
}
