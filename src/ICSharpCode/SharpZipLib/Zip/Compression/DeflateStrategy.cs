/*
 * Three deflate strategies, with Default as 0 and HuffmanOnly as 2.
 */
namespace ICSharpCode.SharpZipLib.Zip.Compression
{
	public enum DeflateStrategy
	{
		
		Default = 0,
		Filtered,
		HuffmanOnly = 2
	}
}
