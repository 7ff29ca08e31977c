/*
 * Enum of file types identified by fixed integer codes, with VALIDFILE as a separate code.
 */
namespace quadaDex.sType
{
    public enum FileExtension
	{
		JPG    = 255216,
		GIF    = 7173,
		PNG    = 13780,
		SWF    = 6787,
		RAR    = 8297,
		ZIP    = 8075,
		_7Z    = 55122,
		WebP   = 8273,
		BMP    = 6677,
		AVIF   = 102116,
		VALIDFILE = 9999999
	}
}
