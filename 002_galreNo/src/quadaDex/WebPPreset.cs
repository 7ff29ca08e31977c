namespace quadaDex
{
    /// <summary>
    /// Values run 0 to 5 in declaration order; reordering changes the numbers.
    /// </summary>
    public enum WebPPreset
    {
        WEBP_PRESET_DEFAULT = 0,  // default preset.
        WEBP_PRESET_PICTURE,      // digital picture, like portrait, inner shot
        WEBP_PRESET_PHOTO,        // outdoor photograph, with natural lighting
        WEBP_PRESET_DRAWING,      // Hand or line drawing, with high-contrast details.
        WEBP_PRESET_ICON,         // Small-sized colorful images.
        WEBP_PRESET_TEXT          // Text-like.
    }


}
