using System;
using System.Runtime.CompilerServices;   
using System.Runtime.InteropServices;   

namespace quadaDex
{
	enum DecState
	{
		STATE_WEBP_HEADER,   // All the data before that of the VP8/VP8L chunk.
		STATE_VP8_HEADER,    // The VP8 Frame header (within the VP8 chunk).
		STATE_VP8_PARTS0,
		STATE_VP8_DATA,
        STATE_VP8L_HEADER,
		STATE_VP8L_DATA,
		STATE_DONE,
		STATE_ERROR
	}
	
	/// <summary>
	/// These structs use default sequential layout, so field order and types fix the marshalled
	/// layout.
	/// </summary>
	public struct WebPBitstreamFeatures
    {
        public int Width;
        public int Height;
        public int Has_alpha;
        public int Has_animation;
        public int Format;

        /// <summary>
        /// Marshalled inline as five 32-bit words, adding 20 bytes to the struct.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 5, ArraySubType = UnmanagedType.U4)]
        private readonly uint[] pad;
    }

    public enum WebPImageHint
    {
        WEBP_HINT_DEFAULT = 0,  // default preset.
        WEBP_HINT_PICTURE,      // digital picture, like portrait, inner shot
        WEBP_HINT_PHOTO,        // outdoor photograph, with natural lighting
        WEBP_HINT_GRAPH,        // Discrete tone image (graph, map-tile etc).
        WEBP_HINT_LAST
    }

	#region RGBA data struct
	public struct WebPRGBABuffer
    {
        public IntPtr rgba;   // pointer to RGBA samples
        public int stride;    // stride in bytes from one scanline to the next.
        /// <summary>
        /// UIntPtr follows pointer width: 4 bytes in 32-bit processes, 8 in 64-bit.
        /// </summary>
        public UIntPtr size;    // total size of the *rgba buffer.
    }
	[StructLayout(LayoutKind.Explicit)]
    public unsafe struct RGBA_YUVA_Buffer
    {
		/// <summary>
		/// Both fields start at offset 0, so writing one overwrites the other.
		/// </summary>
		[FieldOffset(0)]public WebPRGBABuffer RGBA;
		[FieldOffset(0)]public WebPYUVABuffer YUVA;
	}
	#endregion
	
	public struct WebPDecoderConfig
    {
        public WebPBitstreamFeatures input;  // Immutable bitstream features (optional)
        public WebPDecBuffer output;         // Output buffer (can point to external mem)
        public WebPDecoderOptions options;   // Decoding options
    } 
	
	
	
	
	
}
