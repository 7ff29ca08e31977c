/*
 * Contract for an item exposing an image and a badge image index.
 */
using System.Drawing;

namespace galreNo.Interface
{
    //============= IItemInfo =============
    public interface IItemInfo
    {
        Image Image { get; set; }
        int BadgeImageIndex { get; set; }
    }
}
