// Stands in for the members of DevExpress.Utils that only 006 uses: adding and inserting images of an
// image collection, replacing one, and an appearance's image.
using System;
using System.Drawing;

namespace DevExpress.Utils
{
    public partial class ImageCollection
    {
        public void AddImage(Image image) => Images.List.Add(image);

        public void AddImage(Image image, string key)
        {
            Images.List.Add(image);
            Images.SetKeyName(Images.List.Count - 1, key);
        }

        public void InsertImage(Image image, string key, Type resourceType, int index)
        {
            Images.List.Insert(Math.Min(index, Images.List.Count), image);
            Images.SetKeyName(index, key);
        }

        public void Clear() => Images.List.Clear();
    }

    public partial class Images
    {
        public int Count => List.Count;

        private void Set(int index, Image image)
        {
            while (List.Count <= index)
                List.Add(null);
            List[index] = image;
        }
    }

    public partial class AppearanceObject
    {
        public Image Image { get; set; }
    }

    public partial class AppearanceOptions
    {
        public bool UseImage { get; set; }
    }
}
