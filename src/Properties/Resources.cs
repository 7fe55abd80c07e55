using System.Drawing;

namespace CopyDamagedData.Properties
{
    /// <summary>
    /// The form's art, blank placeholders as the art is missing
    /// </summary>
    internal static class Resources
    {
        internal static Bitmap app => new Bitmap(1, 1);

        internal static Bitmap back_innerpages => new Bitmap(1, 1);
    }
}
