// Stand-in for the thermal-image SDK's ReferenceImages/ReferenceImage: the pictures stored in an image file,
// kept in numbered groups. A host fills them.
using System.Collections.Generic;
using System.Drawing;

namespace Selmetra.Thermography.IRAccess
{
    public class ReferenceImage
    {
        private Image image;

        public ReferenceImage(Image image)
        {
            this.image = image;
        }

        public Image GetImage()
        {
            return this.image;
        }
    }

    public class ReferenceImages
    {
        private Dictionary<int, List<ReferenceImage>> groups = new Dictionary<int, List<ReferenceImage>>();

        public void Add(int group, ReferenceImage referenceImage)
        {
            if (!this.groups.ContainsKey(group))
            {
                this.groups[group] = new List<ReferenceImage>();
            }
            this.groups[group].Add(referenceImage);
        }

        public int GetReferenceImageCount(int group)
        {
            return this.groups.ContainsKey(group) ? this.groups[group].Count : 0;
        }

        public ReferenceImage GetReferenceImageByIndex(int group, int index)
        {
            return this.groups[group][index];
        }
    }
}
